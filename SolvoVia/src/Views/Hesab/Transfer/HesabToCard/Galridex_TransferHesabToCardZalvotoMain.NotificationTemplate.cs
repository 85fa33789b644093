/*
 * Builds a two-column notification view in code: a centered icon label sits in a fixed 50-unit
 * column, and the message label fills the rest. The grid gets its own name scope, in which the
 * message label is registered by name. Style and icon text come from a helper that checks the
 * page's resources, then the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SolvoVia.Views.Hesab.Transfer.HesabToCard
{
    public partial class Galridex_TransferHesabToCardZalvotoMain
    {
        private object LoadHesabNotificationTemplate()
        {
            var grid = new Grid { ColumnSpacing = 5d };
            var nameScope = new NameScope();
            // Gives the template its own scope, so the name registered below belongs to this grid
            // rather than to the page.
            NameScope.SetNameScope(grid, nameScope);

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // If either key is missing, the lookup yields null, leaving Style and Text unset; a
            // non-matching resource type makes the cast throw.
            var iconLabel = new Label
            {
                FontSize = 12d,
                Style = (Style)FindResource("ErrorIconLabelStyle"),
                Text = (string)FindResource("Notification"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconLabel, 0);
            grid.Children.Add(iconLabel);

            var messageLabel = new Label
            {
                StyleId = "Lbl_popupnotification_Hesab",
                FontSize = 12d,
                TextColor = Color.Black,
                Margin = new Thickness(10d, 0d),
                FontFamily = "IranSans",
                Text = "شماره حساب وارده شده صحیح نمی باشد",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            ((INameScope)nameScope).RegisterName("Lbl_popupnotification_Hesab", messageLabel);
            Grid.SetColumn(messageLabel, 1);
            grid.Children.Add(messageLabel);

            return grid;
        }

        private object FindResource(string key)
        {
            // Page resources are checked first, so they override application entries that have the
            // same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // A key found in neither dictionary returns null rather than throwing.
            return null;
        }
    }
}
