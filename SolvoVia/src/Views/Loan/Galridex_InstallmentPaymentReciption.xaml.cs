/*
 * Builds the content of a popup notification in code: a two-column grid with a fixed 50-unit icon
 * column and a message label filling the rest. Style and icon text are looked up by key, first in
 * the page's resources and then in the application's, returning null when neither has the key.
 */
using FormsControls.Base;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SolvoVia.Controls;
using Syncfusion.XForms.PopupLayout;
using DNTPersianUtils.Core;

namespace SolvoVia.Views.Loan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_InstallmentPaymentReciption : AnimationPage
    {
        /// <summary>
        /// Each read of this property creates a new DataTemplate, which calls
        /// CreatePopupNotificationContent to build a fresh grid.
        /// </summary>
        private DataTemplate PopupNotificationTemplate => new DataTemplate(CreatePopupNotificationContent);

        private object CreatePopupNotificationContent()
        {
            var grid = new Grid { ColumnSpacing = 5 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // A missing resource key yields null, which both casts accept, so the icon label keeps
            // its default style and has no text.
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

            var messageLabel = new Label
            {
                StyleId = "Lbl_popupnotification",
                FontSize = 12,
                TextColor = Color.Black,
                Margin = new Thickness(10, 0),
                FontFamily = "IranSans",
                Text = "شماره حساب مورد نظر به لیست حساب های منتخب اضافه شد",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(messageLabel, 1);
            grid.Children.Add(messageLabel);

            return grid;
        }

        private object FindStaticResource(string key)
        {
            object value;
            // When both dictionaries define the key, the page's value wins.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            var application = Application.Current;
            if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
