/*
 * Builds a data template for a notification popup. Each use yields a two-column grid: a fixed
 * 50-unit icon label beside a message label that fills the remaining width. The message label is
 * registered by name in a name scope attached to that grid. Style and icon text come from
 * FindTemplateResource, which checks page resources, then application resources, and otherwise
 * returns null.
 */
using FormsControls.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using SolvoVia.Controls;

namespace SolvoVia.Views.Card
{
    public partial class Galridex_CardPin2 : AnimationPage
    {
        private DataTemplate CreateOtpCopiedTemplate()
        {
            // The factory runs for every instantiation, so each popup gets its own grid, labels
            // and name scope.
            return new DataTemplate(() =>
            {
                var grid = new Grid { ColumnSpacing = 5 };
                // A separate scope per grid lets repeated instances register the same label name
                // without clashing.
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);

                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var iconLabel = new Label
                {
                    FontSize = 12,
                    Style = (Style)FindTemplateResource("ErrorIconLabelStyle"),
                    Text = (string)FindTemplateResource("Notification"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                var messageLabel = new Label
                {
                    StyleId = "Lbl_popupnotification_Hesab",
                    FontSize = 12,
                    TextColor = Color.Black,
                    Margin = new Thickness(10, 0),
                    FontFamily = "IranSans",
                    Text = "رمز یکبار مصرف شما در حافظه کپی شد",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification_Hesab", messageLabel);
                Grid.SetColumn(messageLabel, 1);
                grid.Children.Add(messageLabel);

                return grid;
            });
        }

        private object FindTemplateResource(string key)
        {
            // Page resources win when both dictionaries hold the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
