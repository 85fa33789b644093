/*
 * Code-behind for a resource dictionary whose entries come from its paired, precompiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SolvoVia.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelStyles : ResourceDictionary
    {
        public LabelStyles()
        {
            // Loads those XAML entries; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
