/*
 * Builds, in code, the visual tree of a notification row: a two-column grid holding an icon label
 * and a message label. LoadDataTemplate creates and returns the grid, and FindResource looks up
 * the icon's style and text by key, searching the elements in parentValues before the
 * application's resources. parentValues has to be set before LoadDataTemplate runs, or page-level
 * resources will not be found.
 */
using FormsControls.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Card.Transfer
{
    public partial class Galridex_TransferCardToken : AnimationPage
    {
        private sealed partial class NotificationTemplate
        {
            /// <summary>
            /// Possible resource owners, searched in array order; entries that are not
            /// VisualElements are skipped.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                var notificationGrid = new Grid { ColumnSpacing = 5 };
                // Giving the grid its own name scope lets each created row register
                // "Lbl_popupnotification" without clashing with other rows.
                var nameScope = new NameScope();
                NameScope.SetNameScope(notificationGrid, nameScope);

                var Lbl_popupnotification = new Label();
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification", Lbl_popupnotification);
                // StyleId is set to the registered name only when no value was assigned before.
                if (Lbl_popupnotification.StyleId == null)
                {
                    Lbl_popupnotification.StyleId = "Lbl_popupnotification";
                }

                // Fixed 50-unit icon column; the star column gives all remaining width to the
                // message.
                notificationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) });
                notificationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var iconLabel = new Label
                {
                    FontSize = 12,
                    Style = (Style)FindResource("ErrorIconLabelStyle"),
                    Text = (string)FindResource("Notification"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconLabel, 0);
                notificationGrid.Children.Add(iconLabel);

                Lbl_popupnotification.FontSize = 12;
                Lbl_popupnotification.TextColor = Color.Black;
                Grid.SetColumn(Lbl_popupnotification, 1);
                Lbl_popupnotification.Margin = new Thickness(10, 0);
                Lbl_popupnotification.FontFamily = "IranSans";
                Lbl_popupnotification.Text = "موجودی حساب شما به روز رسانی شد";
                Lbl_popupnotification.HorizontalTextAlignment = TextAlignment.Center;
                Lbl_popupnotification.VerticalTextAlignment = TextAlignment.Center;
                notificationGrid.Children.Add(Lbl_popupnotification);

                return notificationGrid;
            }

            /// <summary>
            /// Returns the first match, so an earlier parent's entry hides a later one and the
            /// application's entry; returns null when no owner has the key.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                var application = Application.Current;
                if (application?.Resources != null && application.Resources.TryGetValue(key, out var applicationValue))
                {
                    return applicationValue;
                }

                // A null result makes the Style and string casts in LoadDataTemplate give null
                // rather than throw.
                return null;
            }
        }
    }
}
