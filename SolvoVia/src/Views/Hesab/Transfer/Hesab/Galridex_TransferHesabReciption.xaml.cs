/*
 * Builds, in code, a notification view for a popup: a grid with a fixed-width icon label beside a
 * centered message label. The grid gets its own name scope, and the message label is registered in
 * it by name. FindStaticResource supplies the icon label's style and text, looking first in the
 * page's resources and then in the application's.
 */
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Transfer.Hesab
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferHesabReciption : FormsControls.Base.AnimationPage
    {
        private object CreatePopupNotificationContent()
        {
            var layout = new Grid { ColumnSpacing = 5 };
            var nameScope = new NameScope();
            // Attaching the scope to the grid means the name registered below belongs to the
            // grid's scope, not the page's.
            NameScope.SetNameScope(layout, nameScope);

            // Column 0 is fixed at 50 units for the icon; the star column gives all remaining
            // width to the message.
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // If a resource key is missing, the lookup returns null, so Style or Text become null
            // instead of throwing.
            var iconLabel = new Label
            {
                FontSize = 12,
                Style = (Style)FindStaticResource("ErrorIconLabelStyle"),
                Text = (string)FindStaticResource("Notification"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconLabel, 0);
            layout.Children.Add(iconLabel);

            var Lbl_popupnotification = new Label
            {
                FontSize = 12,
                TextColor = Color.Black,
                Margin = new Thickness(10, 0),
                FontFamily = "IranSans",
                Text = "شماره حساب مورد نظر به لیست حساب های منتخب اضافه شد",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            ((INameScope)nameScope).RegisterName("Lbl_popupnotification", Lbl_popupnotification);
            // Assigns the registered name only when no StyleId is already set.
            if (Lbl_popupnotification.StyleId == null)
            {
                Lbl_popupnotification.StyleId = "Lbl_popupnotification";
            }
            Grid.SetColumn(Lbl_popupnotification, 1);
            layout.Children.Add(Lbl_popupnotification);

            return layout;
        }

        private object FindStaticResource(string key)
        {
            // Page resources are checked first, so a page key hides an application key of the same
            // name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Neither dictionary has the key.
            return null;
        }
    }
}
