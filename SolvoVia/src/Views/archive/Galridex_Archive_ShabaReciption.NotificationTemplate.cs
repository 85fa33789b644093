/*
 * Builds a popup notification layout as a DataTemplate: a two-column grid with an icon label and a
 * fixed message label. Its style and icon text are looked up by key, first in the page's resources
 * and then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;

namespace SolvoVia.Views.archive
{
    public partial class Galridex_Archive_ShabaReciption : AnimationPage
    {
        private DataTemplate CreatePopupNotificationTemplate()
        {
            // The factory runs each time the template is instantiated, so every use gets its own
            // grid and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid { ColumnSpacing = 5 };
                // The fixed 50-unit icon column leaves the rest of the width to the star column
                // for the message.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // A key missing from both dictionaries casts to null, so the default style and
                // empty text apply.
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
                    Text = "شماره کارت مورد نظر به لیست حساب های منتخب اضافه شد",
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
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            // Page resources take precedence when both dictionaries hold the key.
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
