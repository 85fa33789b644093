/*
 * Builds the row template for a favorites list: a ViewCell whose framed right-to-left stack holds
 * a three-column grid with a logo, two text labels and a menu button. Every visual element is
 * bound by property name to the row's item, so the item type must expose ImageLogoSource,
 * Description, DefinitionAccountForBinding and UidFavoritBankAccountString. FindStaticResource
 * supplies the button's icon style and glyph, checking the page's resources before the
 * application's.
 */
using SolvoVia.Controls;
using FormsControls.Base;
using Newtonsoft.Json;
using Syncfusion.XForms.Buttons;



using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Favorite
{
    public partial class Galridex_FavoriteList : AnimationPage
    {
        /// <summary>
        /// Each call builds a new cell tree, so rows share no views and only the click handler
        /// method is common to all of them.
        /// </summary>
        private object LoadFavoriteItemTemplate()
        {
            var cell = new ViewCell();

            var frame = new Frame
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 10),
                Padding = new Thickness(10),
                CornerRadius = 5f,
                BorderColor = Color.Gray,
                HasShadow = false,
                BackgroundColor = Color.White
            };

            // The grid inherits this right-to-left direction, so column 0 (the logo) sits at the
            // right edge and the button column at the left.
            var currentAccountView = new StackLayout
            {
                StyleId = "CurentHesabView",
                VerticalOptions = LayoutOptions.Fill,
                FlowDirection = FlowDirection.RightToLeft
            };

            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                ColumnSpacing = 10
            };
            // With a 300-wide grid and two 10-unit gaps, the star text column gets 300 - 60 - 20 -
            // 20 = 200.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var logo = new Image
            {
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(logo, 0);
            logo.SetBinding(Image.SourceProperty, "ImageLogoSource");
            grid.Children.Add(logo);

            var textStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 10,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetColumn(textStack, 1);

            var descriptionLabel = new Label
            {
                FontSize = 10,
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold",
                HorizontalOptions = LayoutOptions.Start
            };
            descriptionLabel.SetBinding(Label.TextProperty, "Description");
            textStack.Children.Add(descriptionLabel);

            var accountLabel = new Label
            {
                FontSize = 12,
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold",
                HorizontalOptions = LayoutOptions.Start
            };
            accountLabel.SetBinding(Label.TextProperty, "DefinitionAccountForBinding");
            textStack.Children.Add(accountLabel);

            grid.Children.Add(textStack);

            var selectButton = new SfButtonWithtag
            {
                StyleId = "Btn_Select"
            };
            Grid.SetColumn(selectButton, 2);
            // All rows attach the same handler, so it can tell rows apart only through the
            // sender's bound tag.
            selectButton.Clicked += Btn_Select_Clicked;
            // The tag carries the row item's identifier string into the shared click handler.
            selectButton.SetBinding(SfButtonWithtag.ButtonTagProperty, "UidFavoritBankAccountString");
            selectButton.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            selectButton.SetValue(SfButton.FontSizeProperty, 16d);
            selectButton.SetValue(SfButton.BackgroundColorProperty, Color.Transparent);
            selectButton.SetValue(SfButton.PaddingProperty, new Thickness(0));

            var menuIcon = new Label
            {
                FontSize = 25,
                Style = (Style)FindStaticResource("ButtonHomeAndBackStyleFeather"),
                Text = (string)FindStaticResource("feather_ThreeDotVertical")
            };
            // The label becomes the button's content, so the resource glyph is drawn with the
            // feather style instead of plain button text.
            selectButton.SetValue(SfButton.ContentProperty, menuIcon);
            grid.Children.Add(selectButton);

            currentAccountView.Children.Add(grid);
            frame.Content = currentAccountView;
            cell.View = frame;
            return cell;
        }

        private object FindStaticResource(string key)
        {
            // Page-level resources win over application resources that have the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // If neither dictionary has the key, this indexer throws KeyNotFoundException rather
            // than returning null.
            return Application.Current.Resources[key];
        }
    }
}
