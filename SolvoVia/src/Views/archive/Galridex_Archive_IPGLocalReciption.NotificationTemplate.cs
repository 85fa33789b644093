/*
 * Builds, in code, a two-column grid for a notification row: a centered icon label in a fixed
 * 50-unit column and a message label filling the rest. The icon label's style and text come from
 * FindResource, which searches parentValues and then the application's resources, so parentValues
 * must be set before LoadDataTemplate runs. The message label is registered by name in a name
 * scope attached to the grid.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SolvoVia.Views.archive
{
    public partial class Galridex_Archive_IPGLocalReciption : FormsControls.Base.AnimationPage
    {
        private sealed partial class NotificationTemplate
        {
            /// <summary>
            /// Objects searched in array order for resources; entries that are not VisualElements
            /// are skipped.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                var iconColumn = new ColumnDefinition();
                var textColumn = new ColumnDefinition();
                var iconLabel = new Label();
                var Lbl_popupnotification = new Label();
                var grid = new Grid();

                var nameScope = new NameScope();
                // A new scope per call lets every generated grid register the same name without
                // clashing.
                NameScope.SetNameScope(grid, nameScope);
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification", Lbl_popupnotification);
                // The registered name becomes the StyleId only when no StyleId is already set.
                if (Lbl_popupnotification.StyleId == null)
                    Lbl_popupnotification.StyleId = "Lbl_popupnotification";

                grid.ColumnSpacing = 5;
                iconColumn.Width = new GridLength(50);
                grid.ColumnDefinitions.Add(iconColumn);
                // The star column takes what remains after the 50-unit column and 5-unit spacing,
                // e.g. 245 units in a 300-wide grid.
                textColumn.Width = GridLength.Star;
                grid.ColumnDefinitions.Add(textColumn);

                iconLabel.FontSize = 12;
                // The cast throws if the resource found under this key is not a Style.
                iconLabel.Style = (Style)FindResource("ErrorIconLabelStyle");
                iconLabel.Text = (string)FindResource("Notification");
                iconLabel.VerticalOptions = LayoutOptions.Center;
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                Lbl_popupnotification.FontSize = 12;
                Lbl_popupnotification.TextColor = Color.Black;
                Grid.SetColumn(Lbl_popupnotification, 1);
                Lbl_popupnotification.Margin = new Thickness(10, 0);
                Lbl_popupnotification.FontFamily = "IranSans";
                // The message is fixed text here, not bound to data.
                Lbl_popupnotification.Text = "شماره کارت مورد نظر به لیست حساب های منتخب اضافه شد";
                Lbl_popupnotification.HorizontalTextAlignment = TextAlignment.Center;
                Lbl_popupnotification.VerticalTextAlignment = TextAlignment.Center;
                grid.Children.Add(Lbl_popupnotification);

                return grid;
            }

            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // Earlier entries win over later ones and over application resources.
                    if (parent is VisualElement provider && provider.Resources.TryGetValue(key, out var value))
                        return value;
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                // A missing key stops template creation instead of yielding a null resource.
                throw new InvalidOperationException($"Resource {key} not found.");
            }
        }
    }
}
