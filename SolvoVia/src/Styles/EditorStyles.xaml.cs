/*
 * Backs a XAML style dictionary that is compiled ahead of time and filled when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditorStyles : ResourceDictionary
    {
        public EditorStyles()
        {
            // Loads the entries declared in the XAML; without this call the dictionary stays
            // empty.
            InitializeComponent();
        }
    }
}
