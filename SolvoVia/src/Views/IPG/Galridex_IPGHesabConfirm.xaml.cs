/*
 * Builds the DataTemplate for a popup notification on a Xamarin.Forms animated page: a two-column
 * grid with an icon label styled from resources and a fixed Persian message label.
 * FindStaticResource looks a key up in the page's resources first, then in the application's, and
 * returns null if neither has it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.IPG
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_IPGHesabConfirm : FormsControls.Base.AnimationPage
    {
        private DataTemplate CreatePopupNotificationTemplate()
        {
            // The factory runs each time the template is instantiated, so every popup gets its own
            // grid, labels and name scope.
            return new DataTemplate(() =>
            {
                Grid grid = new Grid
                {
                    ColumnSpacing = 5
                };
                // The icon column is fixed at 50 units, and the message column takes the remaining
                // width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // If a key is missing from both dictionaries, the null casts leave Style and Text
                // null.
                Label iconLabel = new Label
                {
                    FontSize = 12,
                    Style = (Style)FindStaticResource("ErrorIconLabelStyle"),
                    Text = (string)FindStaticResource("Notification"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                Label Lbl_popupnotification = new Label
                {
                    StyleId = "Lbl_popupnotification",
                    FontSize = 12,
                    TextColor = Color.Black,
                    Margin = new Thickness(10, 0),
                    FontFamily = "IranSans",
                    Text = "شماره کارت مورد نظر به لیست حساب های منتخب اضافه شد",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(Lbl_popupnotification, 1);
                grid.Children.Add(Lbl_popupnotification);

                // Registering the label in the grid's name scope lets code holding the created
                // grid find the message label by its name.
                Xamarin.Forms.Internals.NameScope nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(grid, nameScope);
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Lbl_popupnotification", Lbl_popupnotification);

                return grid;
            });
        }

        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            // A page resource hides an application resource with the same key.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
