// What the page's C# layout (Galridex_FavoriteList.InitializeComponent.cs, InitializeComponent) needs
// beside it: the fields of its named views, the page the edit popup's template (EditPopupTemplate) reads its resources
// and handler from, and the choose-action popup's body (Edit / Delete), laid out as
// Galridex_FavoriteList.ActionPopup.xaml draws it.
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Shimmer;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SolvoVia.Views.Favorite
{
    public partial class Galridex_FavoriteList
    {
        /// <summary>
        /// These fields stay null until the layout code assigns the matching views, so the page's
        /// handlers can reach them only after that.
        /// </summary>
        private SfPopupLayout popupnotification;
        private SfPopupLayout popUpChooseAction;
        private SfPopupLayout PopupnoComfirmDelete;
        private SfPopupLayout popUpEdit;
        private PopupView Popup_Delete;
        private SfButton Btn_AddFavorite;
        private SfButton Btn_Back;
        private Frame FavoriteLists;
        private SfShimmer ShimmerMain;
        private ListView ListCardFavorite;
        private ListView ListHesabFavorite;
        private ListView ListShebaFavorite;

        private sealed partial class EditPopupTemplate
        {
            /// <summary>
            /// The field is internal so the page can set its root when it creates the loader.
            /// </summary>
            internal Galridex_FavoriteList root;
        }

        /// <summary>
        /// Each call builds a new tree and new buttons, and subscribes the page's Delete and Edit
        /// handlers to them. Every instance of the template therefore has its own wired buttons.
        /// The tree is a title, a divider, the Delete row, another divider and the Edit row, laid
        /// out right to left.
        /// </summary>
        private object LoadChooseActionTemplate()
        {
            var Btn_DeleteFav = new SfButton { HorizontalOptions = LayoutOptions.Fill, BackgroundColor = Color.Transparent, Content = ChooseActionRow("Delete", "حذف") };
            Btn_DeleteFav.Clicked += Btn_DeleteFav_Clicked;
            var Btn_Edit = new SfButton { HorizontalOptions = LayoutOptions.Fill, BackgroundColor = Color.Transparent, Content = ChooseActionRow("Edit", "ویرایش") };
            Btn_Edit.Clicked += Btn_Edit_Clicked;
            var stack = new StackLayout
            {
                Padding = 20,
                Spacing = 20,
                FlowDirection = FlowDirection.RightToLeft,
                Children =
                {
                    new Label { Text = "انتخاب", TextColor = Color.Black, FontSize = 16, HorizontalOptions = LayoutOptions.Start, FontFamily = "IranSans-Bold" },
                    new BoxView { Color = Color.LightGray, HeightRequest = 1, HorizontalOptions = LayoutOptions.Fill },
                    Btn_DeleteFav,
                    new BoxView { Color = Color.LightGray, HeightRequest = 1, HorizontalOptions = LayoutOptions.Fill },
                    Btn_Edit,
                }
            };
            // A name scope on the returned stack registers both buttons under the names the XAML
            // would give them, so name lookups inside this template find them.
            var nameScope = new NameScope();
            NameScope.SetNameScope(stack, nameScope);
            ((INameScope)nameScope).RegisterName("Btn_DeleteFav", Btn_DeleteFav);
            ((INameScope)nameScope).RegisterName("Btn_Edit", Btn_Edit);
            return stack;
        }

        /// <summary>
        /// The icon label's glyph is the static resource named by icon ("Delete" or "Edit"), styled
        /// with ErrorIconLabelStyle. The text label follows it in the same horizontal row.
        /// </summary>
        private View ChooseActionRow(string icon, string text)
        {
            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 20,
                HorizontalOptions = LayoutOptions.Start,
                Children =
                {
                    new Label { FontSize = 20, Style = (Style)FindStaticResource("ErrorIconLabelStyle"), TextColor = Color.Black, Text = (string)FindStaticResource(icon), VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center },
                    new Label { Text = text, TextColor = Color.Black, FontSize = 16, HorizontalOptions = LayoutOptions.Start, FontFamily = "IranSans-Bold" },
                }
            };
        }
    }
}
