/*
 * Builds a two-column notification view for the loan list page in code: a fixed-width icon label
 * beside a message label that fills the remaining width. The message label is registered by name
 * in a name scope attached to the grid. Styles and icon text come through GetStaticResource, which
 * checks the page's resources before the application's.
 */
namespace SolvoVia.Views.Loan
{
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    public partial class Galridex_LoanList : global::FormsControls.Base.AnimationPage
    {
        private object LoadNotificationTemplate()
        {
            var notificationGrid = new Grid { ColumnSpacing = 5 };
            // Names registered below resolve through this scope, which is attached to the grid.
            var nameScope = new NameScope();
            NameScope.SetNameScope(notificationGrid, nameScope);

            // Column 0 is a fixed 50 units wide for the icon, and the star column takes the rest.
            notificationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            notificationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var iconLabel = new Label
            {
                FontSize = 12,
                Style = (Style)GetStaticResource("ErrorIconLabelStyle"),
                Text = (string)GetStaticResource("Notification"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconLabel, 0);
            notificationGrid.Children.Add(iconLabel);

            var lbl_Notification = new Label
            {
                FontSize = 12,
                TextColor = Color.Black,
                Margin = new Thickness(10, 0),
                FontFamily = "IranSans",
                Text = "موجودی حساب شما به روز رسانی شد",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            ((INameScope)nameScope).RegisterName("Lbl_popupnotification", lbl_Notification);
            // StyleId is set only when it is empty, so an existing value is kept.
            if (lbl_Notification.StyleId == null)
            {
                lbl_Notification.StyleId = "Lbl_popupnotification";
            }
            Grid.SetColumn(lbl_Notification, 1);
            notificationGrid.Children.Add(lbl_Notification);

            return notificationGrid;
        }

        private object GetStaticResource(string key)
        {
            // When the page has no match, the application dictionary's indexer is used, which
            // throws if the key is missing there too.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
