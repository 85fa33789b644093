/*
 * Builds a popup notification view on demand: an icon label styled from resources, next to a fixed
 * message label. The message label is registered by name so code holding the grid can find it.
 * Resource lookups check the page's own dictionary before the application's.
 */
using FormsControls.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SolvoVia.Views.BillPayment
{
    public partial class Galridex_BillPaymentReciption : FormsControls.Base.AnimationPage
    {
        private DataTemplate CreatePopupNotificationTemplate()
        {
            // DataTemplate takes a factory, so each CreateContent call builds a new grid and new
            // labels, and no views are shared between instances.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnSpacing = 5d
                };
                // The icon column has a fixed width of 50 units, and the star column takes the
                // rest of the width for the message.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50d) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // If a resource key is missing, FindStaticResource returns null, so Style or Text
                // stays null instead of the code throwing.
                var iconLabel = new Label
                {
                    FontSize = 12d,
                    Style = FindStaticResource("ErrorIconLabelStyle") as Style,
                    Text = FindStaticResource("Notification") as string,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                var notificationLabel = new Label
                {
                    StyleId = "Lbl_popupnotification",
                    FontSize = 12d,
                    TextColor = Color.Black,
                    Margin = new Thickness(10d, 0d),
                    FontFamily = "IranSans",
                    Text = "شماره حساب مورد نظر به لیست حساب های منتخب اضافه شد",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(notificationLabel, 1);
                grid.Children.Add(notificationLabel);

                // With its own name scope, FindByName("Lbl_popupnotification") called on the grid
                // returns the message label.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);
                nameScope.RegisterName("Lbl_popupnotification", notificationLabel);

                return grid;
            });
        }

        /// <summary>
        /// When both dictionaries hold a key, the page's value wins over the application's. If
        /// neither holds it, the method returns null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
