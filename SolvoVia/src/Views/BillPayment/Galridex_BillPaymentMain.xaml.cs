/*
 * Builds, in code, a two-column grid with an error icon beside a fixed account-number error
 * message. LoadDataTemplate creates the views and calls FindResource for styles and icon text,
 * which checks parentValues before application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using FormsControls.Base;

namespace SolvoVia.Views.BillPayment
{
    public partial class Galridex_BillPaymentMain : AnimationPage
    {
        private sealed partial class HesabErrorTemplate
        {
            internal object LoadDataTemplate()
            {
                Xamarin.Forms.Label label = new Xamarin.Forms.Label ();
                // If no source defines the key, the cast yields a null Style and the label keeps
                // its default look.
                label.Style = (Xamarin.Forms.Style)FindResource("ErrorIconLabelStyle");
                label.FontSize=12;
                label.VerticalOptions=LayoutOptions.Center;
                label.HorizontalOptions=LayoutOptions.Center;
                label.Text = (string)FindResource("Notification");

                Xamarin.Forms.Label label2 = new Xamarin.Forms.Label ();
                label2.StyleId = "Lbl_popupnotification_Hesab";
                label2.FontSize=12;
                label2.TextColor=Color.Black;
                label2.VerticalTextAlignment=TextAlignment.Center;
                label2.HorizontalTextAlignment=TextAlignment.Center;
                label2.FontFamily="IranSans";
                label2.Margin = new Thickness(10, 0);
                label2.Text = "شماره حساب وارده شده صحیح نمی باشد";

                var grid = new Grid()
                {
                    ColumnSpacing = 5,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(){Width=new GridLength(50)},
                        new ColumnDefinition(){Width=GridLength.Star}
                    }
                };
                // The name scope on the grid makes the message label findable by its name from the
                // returned grid.
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification_Hesab", label2);

                // The icon sits in the fixed 50-unit column; the message takes the star column's
                // remaining width.
                grid.Children.Add(label,0,0);
                grid.Children.Add(label2,1,0);
                return grid;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    // The first element holding the key wins, so earlier entries override later
                    // ones and the application.
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                // Both callers cast this null without checking.
                return null;
            }
        }
    }
}
