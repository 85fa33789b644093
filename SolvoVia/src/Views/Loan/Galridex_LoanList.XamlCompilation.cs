using SolvoVia.Helper;
using SolvoVia.Models;
using SolvoVia.Models.Parameter;
using SolvoVia.Services;
using SolvoVia.Utilities;
using FormsControls.Base;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace SolvoVia.Views.Loan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_LoanList : AnimationPage
    {
    }
}
