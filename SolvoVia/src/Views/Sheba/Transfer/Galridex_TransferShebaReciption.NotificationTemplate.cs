/*
 * Builds one notification row as a grid with its own name scope: a 50-unit icon column and a
 * star-width message column. The icon's style and text come from FindResource, which searches
 * parentValues first and then application resources, throwing when neither has the key. Set
 * parentValues before calling LoadDataTemplate if page-level resources should apply.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Sheba.Transfer
{
    public partial class Galridex_TransferShebaReciption : global::FormsControls.Base.AnimationPage
    {
        private sealed partial class NotificationTemplate
        {
            /// <summary>
            /// Searched in array order. When null, lookups go straight to application resources.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                // A fresh scope per instance lets every row register "Lbl_popupnotification"
                // without clashing with names on the page or in other rows.
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);

                var Lbl_Icon = new Label();
                var Lbl_popupnotification = new Label();
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification", Lbl_popupnotification);
                // StyleId takes the registered name only when nothing set it already.
                if (Lbl_popupnotification.StyleId == null)
                {
                    Lbl_popupnotification.StyleId = "Lbl_popupnotification";
                }

                grid.ColumnSpacing = 5;
                // A fixed 50 units holds the icon, and the star column takes all remaining width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                Lbl_Icon.FontSize = 12;
                // If either key is missing everywhere, FindResource throws, so building the row
                // fails.
                Lbl_Icon.Style = (Style)FindResource("ErrorIconLabelStyle");
                Lbl_Icon.Text = (string)FindResource("Notification");
                Lbl_Icon.VerticalOptions = LayoutOptions.Center;
                Lbl_Icon.HorizontalOptions = LayoutOptions.Center;
                Grid.SetColumn(Lbl_Icon, 0);
                grid.Children.Add(Lbl_Icon);

                Lbl_popupnotification.FontSize = 12;
                Lbl_popupnotification.TextColor = Color.Black;
                Grid.SetColumn(Lbl_popupnotification, 1);
                // Ten units on the left and right keep the centred message clear of the icon
                // column.
                Lbl_popupnotification.Margin = new Thickness(10, 0);
                Lbl_popupnotification.FontFamily = "IranSans";
                Lbl_popupnotification.Text = "شماره شبا مورد نظر به لیست منتخب اضافه شد";
                Lbl_popupnotification.HorizontalTextAlignment = TextAlignment.Center;
                Lbl_popupnotification.VerticalTextAlignment = TextAlignment.Center;
                grid.Children.Add(Lbl_popupnotification);

                return grid;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // The first parent holding the key wins, so page resources override
                        // application resources with the same key.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                // The method never returns null for a missing key.
                throw new XamlParseException($"StaticResource not found for key {key}");
            }
        }
    }
}
