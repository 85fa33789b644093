using FormsControls.Base;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SolvoVia.Views.Loan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_LoanList : AnimationPage
    {

    }
}
