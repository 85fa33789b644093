/*
 * Resource dictionary compiled from its XAML; InitializeComponent in the constructor loads the
 * markup's entries.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SolvoVia.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Colors : ResourceDictionary
    {
        public Colors()
        {
            InitializeComponent();
        }
    }
}
