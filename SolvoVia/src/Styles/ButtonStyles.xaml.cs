/*
 * Code-behind for a XAML resource dictionary whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace SolvoVia.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ButtonStyles : Xamarin.Forms.ResourceDictionary
    {
        public ButtonStyles()
        {
            // Loads the entries declared in the paired XAML; without this call the dictionary
            // stays empty.
            InitializeComponent();
        }
    }
}
