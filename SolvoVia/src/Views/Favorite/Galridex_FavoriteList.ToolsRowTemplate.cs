/*
 * Builds the row layout for a list of favorites, with each row shown as a bordered white card. The
 * card is a right-to-left grid with a 50-unit logo image, a vertical stack of two text labels and
 * a three-dot button. Every visible value is bound by property name to the item set as the row's
 * binding context. The buttons share the one Btn_Select_Clicked handler, and each button's tag is
 * bound to its own row's UidFavoritBankAccountString.
 */
using SolvoVia.Controls;
using SolvoVia.Models;
using SolvoVia.Models.Tables;
using SolvoVia.ServiceRequests;
using SolvoVia.Utility;
using SolvoVia.ViewModels.Favorite;
using FormsControls.Base;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static SolvoVia.Utility.Converters;

namespace SolvoVia.Views.Favorite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_FavoriteList : AnimationPage
    {
        public DataTemplate LoadDataTemplate()
        {
            // The factory runs each time the template creates content, so every row gets its own
            // controls and bindings rather than shared instances.
            return new DataTemplate(() =>
            {
                // With a row 300 wide, the frame's 10 padding on each side leaves 280. The middle
                // star column then gets 280 - 60 - 20 - 2 × 10 column spacing = 180.
                ColumnDefinition Col1 = new ColumnDefinition();
                Col1.Width = new GridLength(60);

                ColumnDefinition Col2 = new ColumnDefinition();
                Col2.Width = new GridLength(1, GridUnitType.Star);

                ColumnDefinition Col3 = new ColumnDefinition();
                Col3.Width = new GridLength(20);

                RowDefinition Row1 = new RowDefinition();
                Row1.Height = new GridLength(1, GridUnitType.Star);

                Grid Container = new Grid()
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    ColumnSpacing = 10,
                    ColumnDefinitions = { Col1, Col2, Col3 },
                    RowDefinitions = { Row1 }
                };

                // The fixed 50×50 request keeps every logo the same size inside its 60-wide column
                // whatever the source image's dimensions.
                Image Img_Bank = new Image()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    WidthRequest = 50,
                    HeightRequest = 50
                };
                Img_Bank.SetBinding(Image.SourceProperty, new Binding("ImageLogoSource"));
                Container.Children.Add(Img_Bank, 0, 0);

                StackLayout Lay_Recmes = new StackLayout()
                {
                    Spacing = 10,
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Center
                };

                // Both labels are left as Start-aligned; under the right-to-left flow set below,
                // that places their text at the right edge.
                Label Lbl_NameAccount = new Label()
                {
                    FontSize = 10,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = "IranSans-Bold",
                    TextColor = Color.Black,
                };
                Lbl_NameAccount.SetBinding(Label.TextProperty, new Binding("Description"));
                Lay_Recmes.Children.Add(Lbl_NameAccount);

                Label Lbl_NumberAccount = new Label()
                {
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = "IranSans-Bold",
                    TextColor = Color.Black,
                };
                Lbl_NumberAccount.SetBinding(Label.TextProperty, new Binding("DefinitionAccountForBinding"));
                Lay_Recmes.Children.Add(Lbl_NumberAccount);

                Container.Children.Add(Lay_Recmes, 1, 0);

                // FontSize is set locally, and a local value takes precedence over any FontSize
                // setter in the applied resource style.
                Label Lbl_Icon = new Label()
                {
                    FontSize = 25,
                    Style = (Style)Tools.GetResourceValue("ButtonHomeAndBackStyleFeather"),
                    Text = Tools.GetGlyphValue("feather_ThreeDotVertical"),
                };

                SfButtonWithtag Btn_Select = new SfButtonWithtag()
                {
                    FontSize = 16,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center,
                    Content = Lbl_Icon,
                };
                // The binding gives each button its own row's identifier string, so clicks on
                // different rows can be told apart within the one shared handler.
                Btn_Select.SetBinding(SfButtonWithtag.ButtonTagProperty, new Binding("UidFavoritBankAccountString"));
                Btn_Select.Clicked += Btn_Select_Clicked;
                Container.Children.Add(Btn_Select, 2, 0);

                // Under RightToLeft, grid column 0 is drawn at the right edge, so the logo appears
                // on the right and the button on the left.
                StackLayout StackCustomerCards = new StackLayout()
                {
                    Children = { Container },
                    FlowDirection = FlowDirection.RightToLeft,
                    VerticalOptions = LayoutOptions.Fill
                };

                // The 10-unit bottom margin is what separates consecutive cards, since the frame
                // draws no shadow.
                Frame Frame = new Frame()
                {
                    HasShadow = false,
                    BorderColor = Color.Gray,
                    CornerRadius = 5,
                    BackgroundColor = Color.White,
                    Content = StackCustomerCards,
                    Padding = 10,
                    Margin = new Thickness(0, 0, 0, 10),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Fill,
                };

                ViewCell dataTemplateInside = new ViewCell
                {
                    View = Frame
                };
                return dataTemplateInside;
            });
        }
    }
}
