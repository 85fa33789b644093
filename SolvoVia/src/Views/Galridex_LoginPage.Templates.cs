/*
 * Builds the content of the login page's popups on demand. Each nested loader keeps the page in
 * root, and four of them hand the build to a content method. NetworkErrorTemplate assembles its
 * popup here instead, from a title label, a message label and a close button inside a padded
 * StackLayout. Its close button is wired to the page's Btn_NetworkErrorClose_Clicked. The message
 * label and the button are registered by name in a scope that belongs to the popup itself.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SolvoVia.Views
{
    public partial class Galridex_LoginPage : FormsControls.Base.AnimationPage
    {
        // Loaders of the five popup templates that InitializeComponent sets as LoadTemplate: root
        // is the page, parentValues the template and the views it sits in. Each call builds new
        // content.

        private sealed class WaitingLoginTemplate
        {
            internal object LoadDataTemplate()
            {
                // Called with no root qualifier, so CreateWaitingLoginContent is a static member,
                // and this loader still works when root has not been set.
                return CreateWaitingLoginContent();
            }

            /// <summary>
            /// None of the loaders shown here read parentValues; it is only held.
            /// </summary>
            internal object[] parentValues;
            internal Galridex_LoginPage root;
        }

        private sealed class CheckVersionTemplate
        {
            internal object LoadDataTemplate()
            {
                // Dereferences root, so root must be set before the template loads or a
                // NullReferenceException follows. The same holds for the error and alert loaders
                // below.
                return root.CreateUpdatePopupContent();
            }

            internal object[] parentValues;
            internal Galridex_LoginPage root;
        }

        private sealed class ErrorTemplate
        {
            internal object LoadDataTemplate()
            {
                return root.LoadErrorLoginTemplate();
            }

            internal object[] parentValues;
            internal Galridex_LoginPage root;
        }

        private sealed class AlertTemplate
        {
            internal object LoadDataTemplate()
            {
                return root.LoadAlertTemplate();
            }

            internal object[] parentValues;
            internal Galridex_LoginPage root;
        }

        private sealed class NetworkErrorTemplate
        {
            /// <summary>
            /// The popup stays open until its close button is tapped.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var layout = new StackLayout
                {
                    Padding = new Thickness(30)
                };

                var labelTitle = new Label
                {
                    FontSize = 18,
                    TextColor = Color.Red,
                    FontFamily = "IranSans-Bold",
                    Text = "خطا",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };

                var labelMessageNetworkError = new Label
                {
                    StyleId = "LA_MessageNetworkError",
                    FontSize = 14,
                    TextColor = Color.Black,
                    FontFamily = "IranSans-Bold",
                    Text = "ارتباط با سرور برقرار نشد، لطفا اتصال اینترنت را بررسی کنید",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };

                var buttonClose = new SfButton
                {
                    StyleId = "Btn_NetworkErrorClose",
                    Margin = new Thickness(0, 10),
                    HorizontalOptions = LayoutOptions.Center,
                    CornerRadius = new Thickness(10, 10, 10, 10),
                    WidthRequest = 120,
                    Text = "بستن",
                    FontSize = 14,
                    FontFamily = "IranSans",
                    BackgroundColor = Color.Red
                };
                // Subscribes through root, so tapping close runs the page's handler. Each load
                // wires up its own new button.
                buttonClose.Clicked += root.Btn_NetworkErrorClose_Clicked;

                // A fresh scope on every load keeps the two names from being registered twice.
                // Attaching the scope to the layout lets FindByName on the popup content find the
                // message label and the button.
                var nameScope = new NameScope();
                NameScope.SetNameScope(layout, nameScope);
                ((INameScope)nameScope).RegisterName("LA_MessageNetworkError", labelMessageNetworkError);
                ((INameScope)nameScope).RegisterName("Btn_NetworkErrorClose", buttonClose);

                // The order in Children is the top-to-bottom order on screen: title, then message,
                // then button.
                layout.Children.Add(labelTitle);
                layout.Children.Add(labelMessageNetworkError);
                layout.Children.Add(buttonClose);
                return layout;
            }

            internal object[] parentValues;
            internal Galridex_LoginPage root;
        }
    }
}
