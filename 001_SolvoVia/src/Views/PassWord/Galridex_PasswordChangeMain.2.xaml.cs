using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.PassWord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_PasswordChangeMain : FormsControls.Base.AnimationPage
    {
    }
}
