/*
 * Resource dictionary filled from its paired XAML, compiled at build time, with members kept from
 * linker removal.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class FrameStyles : ResourceDictionary
    {
        public FrameStyles()
        {
            // Loads the XAML-defined entries into this dictionary; without it the dictionary stays
            // empty.
            InitializeComponent();
        }
    }
}
