/*
 * Builds a popup notification view in code: a two-column grid with an icon label on the left and a
 * fixed message label on the right. The grid has its own name scope, so the message label can be
 * found by name. Both resource lookups go through FindStaticResource, which prefers the page's
 * resources over the application's.
 */
using FormsControls.Base;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.archive
{
    public partial class Galridex_Archive_TransferHesanToCardReciption : AnimationPage
    {
        private View CreatePopupNotificationContent()
        {
            var grid = new Grid { ColumnSpacing = 5d };
            var nameScope = new NameScope();
            // The message label is registered in this scope rather than the page's, which keeps
            // its name lookup local to the returned grid.
            NameScope.SetNameScope(grid, nameScope);

            // The icon column is fixed at 50 units, and the message column takes the remaining
            // width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var iconLabel = new Label { FontSize = 12d };
            // Both casts throw if the resource exists but has a different type.
            iconLabel.Style = (Style)FindStaticResource("ErrorIconLabelStyle");
            iconLabel.Text = (string)FindStaticResource("Notification");
            iconLabel.VerticalOptions = LayoutOptions.Center;
            iconLabel.HorizontalOptions = LayoutOptions.Center;
            Grid.SetColumn(iconLabel, 0);
            grid.Children.Add(iconLabel);

            var Lbl_popupnotification = new Label
            {
                StyleId = "Lbl_popupnotification",
                FontSize = 12d,
                TextColor = Color.Black,
                Margin = new Thickness(10d, 0d),
                FontFamily = "IranSans",
                Text = "شماره کارت مورد نظر به لیست حساب های منتخب اضافه شد",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            ((INameScope)nameScope).RegisterName("Lbl_popupnotification", Lbl_popupnotification);
            Grid.SetColumn(Lbl_popupnotification, 1);
            grid.Children.Add(Lbl_popupnotification);

            return grid;
        }

        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // If the key is missing from the page, the application resources are used. A key
            // missing there too raises an exception rather than returning null.
            return Application.Current.Resources[key];
        }
    }
}
