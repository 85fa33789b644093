/*
 * Builds a popup notification view in code: a two-column grid with an icon label on the left and a
 * fixed, centered message on the right. The icon's style and text come from dynamic resources, so
 * they track the app's resource dictionaries.
 */
using Xamarin.Forms;

namespace SolvoVia.Views.archive {
    public partial class Galridex_Archive_LoanReciption : global::FormsControls.Base.AnimationPage {

        private sealed partial class NotificationTemplate {

            /// <summary>
            /// Each call builds a new grid with its own labels, so no two uses of the template
            /// share controls.
            /// </summary>
            internal object LoadDataTemplate() {
                // The icon column stays 50 units wide; the message column takes all remaining
                // width.
                var iconColumn = new ColumnDefinition { Width = new GridLength(50) };
                var messageColumn = new ColumnDefinition { Width = GridLength.Star };

                var grid = new Grid { ColumnSpacing = 5 };
                grid.ColumnDefinitions.Add(iconColumn);
                grid.ColumnDefinitions.Add(messageColumn);

                var iconLabel = new Label { FontSize = 12 };
                iconLabel.SetDynamicResource(VisualElement.StyleProperty, "ErrorIconLabelStyle");
                // The icon text is looked up by resource key, not set directly, and updates if
                // that resource changes.
                iconLabel.SetDynamicResource(Label.TextProperty, "Notification");
                iconLabel.VerticalOptions = LayoutOptions.Center;
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                var messageLabel = new Label {
                    StyleId = "Lbl_popupnotification",
                    FontSize = 12,
                    TextColor = Color.Black,
                    Margin = new Thickness(10, 0),
                    FontFamily = "IranSans",
                    Text = "شماره کارت مورد نظر به لیست حساب های منتخب اضافه شد",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(messageLabel, 1);
                grid.Children.Add(messageLabel);

                return grid;
            }
        }
    }
}
