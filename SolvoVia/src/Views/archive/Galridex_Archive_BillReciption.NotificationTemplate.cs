/*
 * Builds a notification view in code: a two-column grid with a resource-styled icon label beside a
 * label showing a fixed Persian message. The icon's style and text come from FindStaticResource,
 * which reads the page's resources before the application's. The message label is registered in a
 * name scope attached to the grid, so callers holding the returned view can look it up by name.
 */
using FormsControls.Base;
using Syncfusion.XForms.PopupLayout;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.archive
{
    public partial class Galridex_Archive_BillReciption : AnimationPage
    {
        private View LoadNotificationTemplate()
        {
            var grid = new Grid
            {
                ColumnSpacing = 5
            };
            // Column 0 is fixed at 50 units for the icon, and column 1 takes all remaining width
            // for the message.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var iconLabel = new Label
            {
                FontSize = 12,
                Style = (Style)FindStaticResource("ErrorIconLabelStyle"),
                Text = (string)FindStaticResource("Notification"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconLabel, 0);
            grid.Children.Add(iconLabel);

            var Lbl_popupnotification = new Label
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
            Grid.SetColumn(Lbl_popupnotification, 1);
            grid.Children.Add(Lbl_popupnotification);

            // A new name scope on the grid lets the message label be found by name starting from
            // the returned grid.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(grid, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Lbl_popupnotification", Lbl_popupnotification);

            return grid;
        }

        private object FindStaticResource(string key)
        {
            // Page resources are checked first, so a page entry overrides an application entry
            // with the same key. Otherwise the application dictionary is read.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
