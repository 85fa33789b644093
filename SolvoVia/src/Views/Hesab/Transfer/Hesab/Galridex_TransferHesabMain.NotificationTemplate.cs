/*
 * Builds a notification view in code: a two-column grid with an icon label on the left and a
 * message label filling the rest. The message label is registered by name in a name scope attached
 * to the grid, so it can be looked up by that name later. Style and icon text come from
 * FindTemplateResource, which searches the page's resources first and then the application's.
 */
using SolvoVia.Views.Hesab.Transfer.Hesab;
using FormsControls.Base;
using System.Web;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Transfer.Hesab
{
    public partial class Galridex_TransferHesabMain : AnimationPage
    {
        private object LoadHesabNotificationTemplate()
        {
            var notificationGrid = new Grid { ColumnSpacing = 5 };
            var templateScope = new NameScope();
            // The grid gets its own name scope, so names registered below belong to this template
            // and not to the page.
            NameScope.SetNameScope(notificationGrid, templateScope);

            // The icon column is a fixed 50 units wide, and the star column gives the message all
            // remaining width.
            notificationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            notificationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // If a resource key is missing, FindTemplateResource returns null, and the casts pass
            // that null through to Style and Text.
            var iconLabel = new Label
            {
                FontSize = 12,
                Style = (Style)FindTemplateResource("ErrorIconLabelStyle"),
                Text = (string)FindTemplateResource("Notification"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconLabel, 0);
            notificationGrid.Children.Add(iconLabel);

            // The label is registered in the grid's scope under the same name as its StyleId.
            var messageLabel = new Label
            {
                StyleId = "Lbl_popupnotification_Hesab",
                FontSize = 12,
                TextColor = Color.Black,
                Margin = new Thickness(10, 0),
                FontFamily = "IranSans",
                Text = "شماره حساب وارده شده صحیح نمی باشد",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            ((INameScope)templateScope).RegisterName("Lbl_popupnotification_Hesab", messageLabel);
            Grid.SetColumn(messageLabel, 1);
            notificationGrid.Children.Add(messageLabel);

            return notificationGrid;
        }

        private object FindTemplateResource(string key)
        {
            // Page resources are checked first, so a page key overrides an application key of the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Reached when neither dictionary holds the key or Application.Current is null.
            return null;
        }
    }
}
