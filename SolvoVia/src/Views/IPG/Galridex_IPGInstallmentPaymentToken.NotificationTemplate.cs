/*
 * Builds the data template for this payment page's popup notification. Each instance is a
 * two-column grid: a fixed-width icon label and a stretching message label, both styled from
 * resources. The message label is registered by name on the grid. FindStaticResource resolves
 * resource keys by checking page resources before application resources.
 */
using FormsControls.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.IPG
{
    public partial class Galridex_IPGInstallmentPaymentToken : AnimationPage
    {
        private DataTemplate CreatePopupNotificationTemplate()
        {
            // The factory runs on every instantiation, so each popup gets its own grid, labels and
            // name scope.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnSpacing = 5
                };
                // The icon column is fixed at 50 units, and the star column takes the remaining
                // width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var iconLabel = new Label
                {
                    FontSize = 12,
                    Style = (Style)FindStaticResource("ErrorIconLabelStyle"),
                    Text = (string)FindStaticResource("Notification"),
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

                // Each grid gets its own scope so a name lookup on that grid resolves to its own
                // message label.
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification", messageLabel);

                return grid;
            });
        }

        private object FindStaticResource(string key)
        {
            // A page-level entry wins over an application entry with the same key. If neither
            // dictionary has the key, the application dictionary's indexer throws.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
