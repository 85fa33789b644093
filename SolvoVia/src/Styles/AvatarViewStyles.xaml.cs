/*
 * Loads a resource dictionary whose entries are declared in compiled XAML markup when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvatarViewStyles : ResourceDictionary
    {
        public AvatarViewStyles()
        {
            InitializeComponent();
        }
    }
}
