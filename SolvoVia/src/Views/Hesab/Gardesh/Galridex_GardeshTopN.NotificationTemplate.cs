/*
 * Builds the data template for a notification row on this page: a two-column grid with an icon
 * label in a fixed-width column and a message label in a stretching column. The icon's style and
 * text are looked up by key through FindResource, which checks the page's own resources first and
 * then the application's.
 */
namespace SolvoVia.Views.Hesab.Gardesh
{
    using FormsControls.Base;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlFilePath("Views\\Hesab\\Gardesh\\Galridex_GardeshTopN.xaml")]
    public partial class Galridex_GardeshTopN : AnimationPage
    {
        private DataTemplate CreateNotificationTemplate()
        {
            // The factory runs each time the template is instantiated, so each item gets its own
            // grid and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid { ColumnSpacing = 5 };
                // The icon gets 50 units, and the star column takes whatever width remains.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // The casts throw if a key resolves to a value of another type.
                var iconLabel = new Label
                {
                    FontSize = 12,
                    Style = (Style)FindResource("ErrorIconLabelStyle"),
                    Text = (string)FindResource("Notification"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                var messageLabel = new Label
                {
                    StyleId = "Lbl_popupnotification",
                    FontSize = 12,
                    TextColor = Color.Black,
                    Margin = new Thickness(10, 0),
                    FontFamily = "IranSans",
                    Text = "موجودی حساب شما به روز رسانی شد",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(messageLabel, 1);
                grid.Children.Add(messageLabel);

                return grid;
            });
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // If the key is missing here as well, the dictionary indexer throws rather than
            // returning null.
            return Application.Current.Resources[key];
        }
    }
}
