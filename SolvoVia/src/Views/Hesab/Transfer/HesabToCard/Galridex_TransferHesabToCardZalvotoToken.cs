/*
 * Builds a notification row in code: a grid with a fixed icon column and a stretching text column.
 * LoadDataTemplate creates the grid and calls FindResource for the icon's style and text, which
 * searches parentValues first and then the application's resources.
 */
using System.Collections.Generic;
using FormsControls.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SolvoVia.Views.Hesab.Transfer.HesabToCard
{
    public partial class Galridex_TransferHesabToCardZalvotoToken : AnimationPage {

        private sealed partial class NotificationTemplate {
            /// <summary>
            /// Must be assigned before LoadDataTemplate runs, because FindResource iterates it and
            /// a null array throws NullReferenceException.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Returns a new grid on each call, each with its own name scope, so each row's label
            /// name resolves only within that row.
            /// </summary>
            internal object LoadDataTemplate() {
                var grid = new Grid();
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);

                var iconColumn = new ColumnDefinition();
                var textColumn = new ColumnDefinition();
                var iconLabel = new Label();
                var notificationLabel = new Label();

                ((INameScope)nameScope).RegisterName("Lbl_popupnotification", notificationLabel);
                if ((notificationLabel.StyleId == null)) {
                    notificationLabel.StyleId = "Lbl_popupnotification";
                }

                grid.ColumnSpacing = 5D;
                // The icon column is fixed at 50 units and the text column takes the rest, so a
                // 300-unit row leaves 300 - 50 - 5 spacing = 245 for the text.
                iconColumn.Width = new GridLength(50);
                grid.ColumnDefinitions.Add(iconColumn);
                textColumn.Width = new GridLength(1, GridUnitType.Star);
                grid.ColumnDefinitions.Add(textColumn);

                iconLabel.FontSize = 12D;
                // Both lookups throw KeyNotFoundException if the key exists nowhere, so these
                // resources must be defined before the template loads.
                iconLabel.Style = (Style)FindResource("ErrorIconLabelStyle");
                iconLabel.Text = (string)FindResource("Notification");
                iconLabel.VerticalOptions = LayoutOptions.Center;
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                notificationLabel.FontSize = 12D;
                notificationLabel.TextColor = Color.Black;
                Grid.SetColumn(notificationLabel, 1);
                notificationLabel.Margin = new Thickness(10, 0);
                notificationLabel.FontFamily = "IranSans";
                notificationLabel.Text = "موجودی حساب شما به روز رسانی شد";
                notificationLabel.HorizontalTextAlignment = TextAlignment.Center;
                notificationLabel.VerticalTextAlignment = TextAlignment.Center;
                grid.Children.Add(notificationLabel);
                return grid;
            }

            private object FindResource(string key) {
                // Entries are checked in array order, and the first VisualElement whose Resources
                // holds the key wins; other entries are skipped.
                foreach (object parent in parentValues) {
                    if (parent is VisualElement provider
                        && provider.Resources.TryGetValue(key, out object value)) {
                        return value;
                    }
                }
                // Application-wide resources are used only when no parent has the key.
                if (Application.Current is Application application
                    && application.Resources.TryGetValue(key, out object applicationValue)) {
                    return applicationValue;
                }
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
