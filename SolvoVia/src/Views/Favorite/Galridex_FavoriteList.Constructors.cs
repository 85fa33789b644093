// Moved unchanged out of Galridex_FavoriteList.PropertyChanged.cs, .DeletePopup.cs and .RowTemplate.cs: their repeats of the
// page's [XamlCompilation]/[XamlFilePath] and constructor (each only calling InitializeComponent). The page
// is built once, by the constructor in Galridex_FavoriteList.xaml.cs; .DeletePopup.cs's popup setup after its
// InitializeComponent call is kept there as InitializePopupDelete.
namespace SolvoVia.Views.Favorite
{
    // Galridex_FavoriteList.PropertyChanged.cs
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_FavoriteList : AnimationPage
    {
        public Galridex_FavoriteList()
        {
            // Named elements such as popUpEdit and ListCardFavorite stay null until this loads the
            // XAML, so touch them only after this call.
            InitializeComponent();
        }
    }

    // Galridex_FavoriteList.DeletePopup.cs
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_FavoriteList : AnimationPage
    {
        public Galridex_FavoriteList()
	    {
            InitializeComponent ();
        }
    }

    // Galridex_FavoriteList.RowTemplate.cs
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\Favorite\\Galridex_FavoriteList.xaml")]
    public partial class Galridex_FavoriteList : AnimationPage
    {
        public Galridex_FavoriteList()
        {
            InitializeComponent();
        }
    }
}
