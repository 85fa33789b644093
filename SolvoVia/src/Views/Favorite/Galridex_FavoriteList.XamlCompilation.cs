using SolvoVia.Models.Account;
using Plugin.Permissions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Favorite
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Galridex_FavoriteList : FormsControls.Base.AnimationPage
	{
	}
}
