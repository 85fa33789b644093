/*
 * Builds, in code, a two-column grid that shows a notification icon beside a fixed message, for
 * use as a data template on an animated page. Styles and icon text are looked up on the page
 * first, then on the application.
 */
using FormsControls.Base;
using Xamarin.Forms;

namespace SolvoVia.Views.IPG
{
    public partial class Galridex_IPGHesab : AnimationPage
    {
        private object LoadDataTemplate()
        {
            var __rootTemplate = new Grid();
            __rootTemplate.ColumnSpacing = 5D;
            // The icon column is fixed at 50 units wide, and the message column takes all the
            // remaining width.
            __rootTemplate.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50D) });
            __rootTemplate.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // The casts on the looked-up resources throw if a value stored under that key has a
            // different type.
            var iconLabel = new Label
            {
                FontSize = 12D,
                Style = (Style)FindStaticResource("ErrorIconLabelStyle"),
                Text = (string)FindStaticResource("Notification"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconLabel, 0);
            __rootTemplate.Children.Add(iconLabel);

            var Lbl_popupnotification_Hesab = new Label
            {
                StyleId = "Lbl_popupnotification_Hesab",
                FontSize = 12D,
                TextColor = Color.Black,
                Margin = new Thickness(10D, 0D),
                FontFamily = "IranSans",
                Text = "شماره حساب وارده شده صحیح نمی باشد",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(Lbl_popupnotification_Hesab, 1);
            __rootTemplate.Children.Add(Lbl_popupnotification_Hesab);

            return __rootTemplate;
        }

        private object FindStaticResource(string key)
        {
            // Page resources win over application resources that share the same key. If neither
            // dictionary has the key, the application dictionary's indexer throws rather than
            // returning null.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
