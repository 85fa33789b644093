/*
 * Builds the popup notification template for this page: a two-column grid with an icon label and a
 * centred message label, with the icon's style and text looked up by key, first in the page's
 * resources and then in the application's.
 */
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Sheba.HesabToCard
{
    public partial class Galridex_TransferHesabToCardToken : FormsControls.Base.AnimationPage
    {
        private DataTemplate CreatePopupNotificationTemplate()
        {
            // The factory runs each time the template is instantiated, so every popup gets its own
            // grid, labels and name scope.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnSpacing = 5d
                };
                // Attaching a name scope to the grid lets "Lbl_popupnotification" be found by name
                // within that one popup instance.
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);

                // The icon sits in a fixed 50-unit column and the message takes all remaining
                // width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50d) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // If a key is missing, GetStaticResource returns null and the cast yields null, so
                // the label has no style or text instead of throwing.
                var iconLabel = new Label
                {
                    FontSize = 12d,
                    Style = (Style)GetStaticResource("ErrorIconLabelStyle"),
                    Text = (string)GetStaticResource("Notification"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                var Lbl_popupnotification = new Label
                {
                    FontSize = 12d,
                    TextColor = Color.Black,
                    Margin = new Thickness(10d, 0d),
                    FontFamily = "IranSans",
                    Text = "موجودی حساب شما به روز رسانی شد",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification", Lbl_popupnotification);
                if (Lbl_popupnotification.StyleId == null)
                {
                    Lbl_popupnotification.StyleId = "Lbl_popupnotification";
                }
                Grid.SetColumn(Lbl_popupnotification, 1);
                grid.Children.Add(Lbl_popupnotification);

                return grid;
            });
        }

        /// <summary>
        /// Page resources take precedence over application resources with the same key, and null
        /// means neither defines it.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // The null-conditional covers the case where no Application instance exists.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
