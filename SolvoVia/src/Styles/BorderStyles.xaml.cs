/*
 * A resource dictionary whose XAML is compiled at build time and loaded when it is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Styles
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BorderStyles : ResourceDictionary
    {
        public BorderStyles()
        {
            // Fills this dictionary from the compiled XAML; without this call it stays empty.
            InitializeComponent();
        }
    }
}
