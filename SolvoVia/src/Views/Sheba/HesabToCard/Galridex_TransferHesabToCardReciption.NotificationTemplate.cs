/*
 * Builds a notification row in code: a grid whose fixed-width first column holds an icon label and
 * whose remaining width holds a centred message label. The icon's style and text are looked up by
 * key, first in the resources of the elements in parentValues and then in the application
 * resources. parentValues must be assigned before LoadDataTemplate runs for parent resources to
 * count; otherwise only application resources are searched.
 */
#pragma warning disable CS1591

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SolvoVia.Views.Sheba.HesabToCard {
    public partial class Galridex_TransferHesabToCardReciption : FormsControls.Base.AnimationPage {
        private sealed partial class NotificationTemplate {
            /// <summary>
            /// Searched in array order, so the first element holding the key wins; null skips
            /// straight to application resources.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate() {
                Grid grid = new Grid();
                // A fresh name scope per call lets every generated grid register the same label
                // name without clashing.
                NameScope namescope = new NameScope();
                NameScope.SetNameScope(grid, namescope);

                Label label = new Label();
                ((INameScope)namescope).RegisterName("Lbl_popupnotification", label);
                // Mirrors the registered name into StyleId, but only when no StyleId was already
                // set.
                if (label.StyleId == null) label.StyleId = "Lbl_popupnotification";

                grid.ColumnSpacing = 5.0;
                // The icon gets 50 units; the star column gives the message all remaining width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                Label icon = new Label();
                icon.FontSize = 12;
                // A missing key makes FindResource return null, and casting null leaves the style
                // or text unset.
                icon.Style = (Style)FindResource("ErrorIconLabelStyle");
                icon.Text = (string)FindResource("Notification");
                icon.VerticalOptions = LayoutOptions.Center;
                icon.HorizontalOptions = LayoutOptions.Center;
                Grid.SetColumn(icon, 0);
                grid.Children.Add(icon);

                label.FontSize = 12;
                label.TextColor = Color.Black;
                Grid.SetColumn(label, 1);
                label.Margin = new Thickness(10, 0);
                label.FontFamily = "IranSans";
                label.Text = "شماره کارت مورد نظر به لیست منتخب اضافه شد";
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.VerticalTextAlignment = TextAlignment.Center;
                grid.Children.Add(label);

                return grid;
            }

            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (object value in parentValues) {
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object resource)) {
                            return resource;
                        }
                    }
                }
                // Consulted only when no parent element supplied the key.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appResource)) {
                    return appResource;
                }
                return null;
            }
        }
    }
}
#pragma warning restore CS1591
