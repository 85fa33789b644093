/*
 * Builds, in code, the layout for a popup notification: an icon label in a fixed 50-unit column
 * and a centred message label filling the rest. Style and icon text come from a helper that checks
 * the page's resources before the application's, so a page entry overrides an app entry with the
 * same key. The message label is registered by name in a scope attached to the grid.
 */
using FormsControls.Base;
using PanCardView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.IPG
{
    public partial class Galridex_IPLoanConfirm : AnimationPage
    {
        private DataTemplate CreatePopupNotificationTemplate()
        {
            // The factory runs for each instance the template creates, so every popup gets its own
            // grid, labels and name scope.
            return new DataTemplate(() =>
            {
                var grid = new Grid { ColumnSpacing = 5d };
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);

                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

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
                    FontSize = 12,
                    TextColor = Color.Black,
                    Margin = new Thickness(10d, 0d),
                    FontFamily = "IranSans",
                    Text = "شماره کارت مورد نظر به لیست حساب های منتخب اضافه شد",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification", messageLabel);
                // Copies the registered name into StyleId unless one is already present.
                if (messageLabel.StyleId == null)
                {
                    messageLabel.StyleId = "Lbl_popupnotification";
                }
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
            // Reached only when the page has no such key, letting application-wide resources act
            // as defaults.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Neither dictionary holds the key.
            return null;
        }
    }
}
