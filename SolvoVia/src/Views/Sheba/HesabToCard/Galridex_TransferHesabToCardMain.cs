/*
 * Builds the content of an error notification as a two-column grid, with a centered icon label on
 * the left and a fixed message label on the right. LoadDataTemplate creates both labels, registers
 * the message label in a name scope attached to the grid, and gets the icon's style and text
 * through FindResource. FindResource looks in the resources of parentValues in array order, then
 * in the application resources, and throws if neither has the key.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SolvoVia.Views.Sheba.HesabToCard
{
    public partial class Galridex_TransferHesabToCardMain
    {
        private sealed partial class HesabErrorTemplate
        {
            /// <summary>
            /// May be null, in which case FindResource searches only the application resources.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                var nameScope = new NameScope();
                // Each call makes a new scope, so the message label's registered name resolves
                // only within this grid.
                NameScope.SetNameScope(grid, nameScope);

                var iconLabel = new Label();
                var Lbl_popupnotification_Hesab = new Label();
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification_Hesab", Lbl_popupnotification_Hesab);
                // The registered name is copied to StyleId only when StyleId is still unset.
                if (Lbl_popupnotification_Hesab.StyleId == null) Lbl_popupnotification_Hesab.StyleId = "Lbl_popupnotification_Hesab";

                grid.ColumnSpacing = 5d;
                // The icon gets a fixed 50-unit column, and the star column takes the remaining
                // width after the 5-unit spacing.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50d) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                iconLabel.FontSize = 12d;
                // A missing key throws here, so building the template fails instead of showing an
                // unstyled icon.
                iconLabel.Style = (Style)FindResource("ErrorIconLabelStyle");
                iconLabel.Text = (string)FindResource("Notification");
                iconLabel.VerticalOptions = LayoutOptions.Center;
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                Lbl_popupnotification_Hesab.FontSize = 12d;
                Lbl_popupnotification_Hesab.TextColor = Color.Black;
                Grid.SetColumn(Lbl_popupnotification_Hesab, 1);
                // Sets 10 units on the left and right and none on the top and bottom.
                Lbl_popupnotification_Hesab.Margin = new Thickness(10d, 0d);
                Lbl_popupnotification_Hesab.FontFamily = "IranSans";
                Lbl_popupnotification_Hesab.Text = "شماره حساب وارده شده صحیح نمی باشد";
                Lbl_popupnotification_Hesab.HorizontalTextAlignment = TextAlignment.Center;
                Lbl_popupnotification_Hesab.VerticalTextAlignment = TextAlignment.Center;
                grid.Children.Add(Lbl_popupnotification_Hesab);
                return grid;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        // The first match wins, so an earlier parent shadows later parents and the
                        // application. Entries that are not VisualElements are skipped.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                            return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;
                // This is also reached when parentValues is null and Application.Current has no
                // matching resource.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
