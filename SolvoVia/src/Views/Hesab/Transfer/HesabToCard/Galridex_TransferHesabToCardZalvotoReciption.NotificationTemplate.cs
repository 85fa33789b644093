/*
 * Builds, in code, the view for a notification template: a two-column grid holding an icon label
 * and a fixed message label. Styles and the icon text come from FindResource, which searches the
 * elements in parentValues before the application's resources. parentValues must therefore be set
 * before LoadDataTemplate runs if resources defined on parent elements are to be found.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Transfer.HesabToCard
{
    public partial class Galridex_TransferHesabToCardZalvotoReciption : FormsControls.Base.AnimationPage
    {
        private sealed partial class NotificationTemplate
        {
            /// <summary>
            /// Elements searched in array order for resources; when null, lookup goes straight to
            /// the application's resources.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var grid = new Grid { ColumnSpacing = 5d };
                var nameScope = new NameScope();
                // Attaching the name scope to the grid lets the message label registered below be
                // looked up by name within this template.
                NameScope.SetNameScope(grid, nameScope);

                // A fixed 50-unit icon column; the star column gives the message all remaining
                // width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50d) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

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

                var Lbl_popupnotification = new Label
                {
                    StyleId = "Lbl_popupnotification",
                    FontSize = 12d,
                    TextColor = Color.Black,
                    Margin = new Thickness(10d, 0d),
                    FontFamily = "IranSans",
                    Text = "شماره کارت مورد نظر به لیست منتخب اضافه شد",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification", Lbl_popupnotification);
                Grid.SetColumn(Lbl_popupnotification, 1);
                grid.Children.Add(Lbl_popupnotification);

                return grid;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // The first element holding the key wins; entries that are not
                        // VisualElements are skipped.
                        if (parent is VisualElement provider
                            && provider.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                // Reached when no parent holds the key and the application either lacks it or has
                // no current instance.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
