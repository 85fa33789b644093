/*
 * A resource dictionary whose style entries come from its build-compiled XAML markup, loaded on
 * construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Styles
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryStyles : ResourceDictionary
    {
        public EntryStyles()
        {
            // Fills this dictionary from the paired XAML; skipping it leaves the dictionary empty.
            InitializeComponent();
        }
    }
}
