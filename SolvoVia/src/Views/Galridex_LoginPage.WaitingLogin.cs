/*
 * Builds, on each call, a new vertical stack with a busy indicator above a centred message label,
 * registers both children by name in a fresh name scope attached to that stack, and returns the
 * stack typed as object. No state is shared between calls, so every caller gets an independent
 * view tree.
 */
#pragma warning disable 1591

namespace SolvoVia.Views
{
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\Galridex_LoginPage.xaml")]
    public partial class Galridex_LoginPage : global::FormsControls.Base.AnimationPage
    {
        private static object CreateWaitingLoginContent()
        {
            // IsBusy and EnableAnimation are both true, so the indicator animates as soon as it is
            // visible.
            var waitingLoginIndicator = new global::Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator
            {
                StyleId = "WaitingLoginIndicator",
                IsVisible = true,
                IsBusy = true,
                AnimationType = (global::Syncfusion.SfBusyIndicator.XForms.AnimationTypes)17,
                TextColor = global::Xamarin.Forms.Color.FromRgb(0, 166, 147),
                EnableAnimation = true,
                ViewBoxWidth = 100,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                ViewBoxHeight = 100
            };

            var messageWaitingLogin = new global::Xamarin.Forms.Label
            {
                StyleId = "LA_MessageWaitingLogin",
                FontSize = 20,
                TextColor = global::Xamarin.Forms.Color.DarkGray,
                FontFamily = "IranSans-Bold",
                Text = "لطفا شکیبا باشید",
                HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center
            };

            // Spacing 0 places the label directly under the indicator, and the padding insets both
            // children by 5 units on every side.
            var layout = new global::Xamarin.Forms.StackLayout
            {
                Padding = new global::Xamarin.Forms.Thickness(5),
                Spacing = 0
            };

            // A new scope per call lets the two names be registered again on later calls without
            // clashing, and lookups on this layout resolve within it.
            var nameScope = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(layout, nameScope);
            ((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("WaitingLoginIndicator", waitingLoginIndicator);
            ((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("LA_MessageWaitingLogin", messageWaitingLogin);

            // Add order sets stacking order, so the indicator sits above the label.
            layout.Children.Add(waitingLoginIndicator);
            layout.Children.Add(messageWaitingLogin);
            // The return type is object, so callers must cast it before using it as a view.
            return layout;
        }
    }
}

#pragma warning restore 1591
