// Stand-in for Syncfusion.SfPopupLayout.XForms (namespace Syncfusion.XForms.PopupLayout): SfPopupLayout and
// PopupView. The layout is a ContentView around the page content; opening it builds the popup content from
// PopupView.ContentTemplate and, below it, the footer from FooterTemplate. Only the members the app uses.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using CancelEventArgs = Syncfusion.XForms.Core.CancelEventArgs;

namespace Syncfusion.XForms.PopupLayout
{
    public enum AnimationMode { Zoom, ZoomIn, Fade, SlideOnTop, SlideOnBottom, None }
    public enum AutoSizeMode { None, Height, Width }
    public enum OverlayMode { Transparent, Blur }
    public enum AppearanceMode { OneButton, TwoButton }

    /// <summary>What the popup shows: its content template, header and footer settings.</summary>
    public class PopupView : View
    {
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(PopupView));
        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(PopupView));
        /// <summary>
        /// HeaderTitle, ShowHeader and ShowCloseButton are only stored in this stub, which builds
        /// no header, while Syncfusion's PopupView draws a header with the title and a close
        /// button.
        /// </summary>
        public static readonly BindableProperty HeaderTitleProperty = BindableProperty.Create(nameof(HeaderTitle), typeof(string), typeof(PopupView));
        public static readonly BindableProperty HeaderHeightProperty = BindableProperty.Create(nameof(HeaderHeight), typeof(int), typeof(PopupView));
        public static readonly BindableProperty AcceptButtonTextProperty = BindableProperty.Create(nameof(AcceptButtonText), typeof(string), typeof(PopupView));
        /// <summary>
        /// This stub builds no footer when FooterTemplate is null, while Syncfusion's PopupView
        /// with ShowFooter shows a default footer with an accept button, plus a decline button in
        /// TwoButton mode.
        /// </summary>
        public static readonly BindableProperty AppearanceModeProperty = BindableProperty.Create(nameof(AppearanceMode), typeof(AppearanceMode), typeof(PopupView), AppearanceMode.OneButton);
        /// <summary>
        /// Animation settings are ignored here: the content is set at once, where Syncfusion's
        /// popup animates its opening and closing.
        /// </summary>
        public static readonly BindableProperty AnimationModeProperty = BindableProperty.Create(nameof(AnimationMode), typeof(AnimationMode), typeof(PopupView), AnimationMode.Zoom);
        public static readonly BindableProperty AnimationDurationProperty = BindableProperty.Create(nameof(AnimationDuration), typeof(double), typeof(PopupView));
        public static readonly BindableProperty AutoSizeModeProperty = BindableProperty.Create(nameof(AutoSizeMode), typeof(AutoSizeMode), typeof(PopupView), AutoSizeMode.None);
        public static readonly BindableProperty PopupStyleProperty = BindableProperty.Create(nameof(PopupStyle), typeof(string), typeof(PopupView));
        public static readonly BindableProperty ShowHeaderProperty = BindableProperty.Create(nameof(ShowHeader), typeof(bool), typeof(PopupView), true);
        public static readonly BindableProperty ShowFooterProperty = BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(PopupView), true);
        public static readonly BindableProperty ShowCloseButtonProperty = BindableProperty.Create(nameof(ShowCloseButton), typeof(bool), typeof(PopupView), true);

        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }
        public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public string HeaderTitle { get => (string)GetValue(HeaderTitleProperty); set => SetValue(HeaderTitleProperty, value); }
        public int HeaderHeight { get => (int)GetValue(HeaderHeightProperty); set => SetValue(HeaderHeightProperty, value); }
        public string AcceptButtonText { get => (string)GetValue(AcceptButtonTextProperty); set => SetValue(AcceptButtonTextProperty, value); }
        public AppearanceMode AppearanceMode { get => (AppearanceMode)GetValue(AppearanceModeProperty); set => SetValue(AppearanceModeProperty, value); }
        public AnimationMode AnimationMode { get => (AnimationMode)GetValue(AnimationModeProperty); set => SetValue(AnimationModeProperty, value); }
        public double AnimationDuration { get => (double)GetValue(AnimationDurationProperty); set => SetValue(AnimationDurationProperty, value); }
        public AutoSizeMode AutoSizeMode { get => (AutoSizeMode)GetValue(AutoSizeModeProperty); set => SetValue(AutoSizeModeProperty, value); }
        public string PopupStyle { get => (string)GetValue(PopupStyleProperty); set => SetValue(PopupStyleProperty, value); }
        public bool ShowHeader { get => (bool)GetValue(ShowHeaderProperty); set => SetValue(ShowHeaderProperty, value); }
        public bool ShowFooter { get => (bool)GetValue(ShowFooterProperty); set => SetValue(ShowFooterProperty, value); }
        public bool ShowCloseButton { get => (bool)GetValue(ShowCloseButtonProperty); set => SetValue(ShowCloseButtonProperty, value); }

        internal SfPopupLayout Owner;

        /// <summary>Opens or closes the layout this view belongs to.</summary>
        public bool IsOpen
        {
            get => Owner != null && Owner.IsOpen;
            set { if (Owner != null) Owner.IsOpen = value; }
        }
    }

    /// <summary>
    /// A ContentView (Content = the page content) that opens PopupView over it. Opening builds the popup
    /// content from PopupView.ContentTemplate (with FooterTemplate below it when ShowFooter), makes it a
    /// logical child with the layout's BindingContext, raises Opening (Cancel keeps it closed) and then
    /// marks it open. The built view is kept where
    /// NativeObject's non-public field "formsPopupViewContentTemplate" holds it.
    /// </summary>
    public class SfPopupLayout : ContentView
    {
        public static readonly BindableProperty PopupViewProperty = BindableProperty.Create(nameof(PopupView), typeof(PopupView), typeof(SfPopupLayout),
            propertyChanged: (b, o, n) => { if (n is PopupView view) view.Owner = (SfPopupLayout)b; });
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopupLayout), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => { if (!(bool)n) ((SfPopupLayout)b).Clear(); },
            coerceValue: (b, v) => (bool)v && !((SfPopupLayout)b).IsOpen ? (object)((SfPopupLayout)b).Open() : v);
        public static readonly BindableProperty StaysOpenProperty = BindableProperty.Create(nameof(StaysOpen), typeof(bool), typeof(SfPopupLayout), false);
        /// <summary>
        /// OverlayMode, StatusBarBackgroundColor and the sizing and style settings are only stored,
        /// and no overlay is drawn, unlike Syncfusion's layout, which covers the page behind the
        /// popup.
        /// </summary>
        public static readonly BindableProperty OverlayModeProperty = BindableProperty.Create(nameof(OverlayMode), typeof(OverlayMode), typeof(SfPopupLayout), OverlayMode.Transparent);
        public static readonly BindableProperty AutoSizeModeProperty = BindableProperty.Create(nameof(AutoSizeMode), typeof(AutoSizeMode), typeof(SfPopupLayout), AutoSizeMode.None);
        public static readonly BindableProperty PopupStyleProperty = BindableProperty.Create(nameof(PopupStyle), typeof(string), typeof(SfPopupLayout));
        public static readonly BindableProperty ShowCloseButtonProperty = BindableProperty.Create(nameof(ShowCloseButton), typeof(bool), typeof(SfPopupLayout), true);
        public static readonly BindableProperty StatusBarBackgroundColorProperty = BindableProperty.Create(nameof(StatusBarBackgroundColor), typeof(Color), typeof(SfPopupLayout), Color.Default);

        public SfPopupLayout() { PopupView = new PopupView(); }

        public PopupView PopupView { get => (PopupView)GetValue(PopupViewProperty); set => SetValue(PopupViewProperty, value); }
        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        /// <summary>True: a tap outside the popup does not close it.</summary>
        public bool StaysOpen { get => (bool)GetValue(StaysOpenProperty); set => SetValue(StaysOpenProperty, value); }
        public OverlayMode OverlayMode { get => (OverlayMode)GetValue(OverlayModeProperty); set => SetValue(OverlayModeProperty, value); }
        public AutoSizeMode AutoSizeMode { get => (AutoSizeMode)GetValue(AutoSizeModeProperty); set => SetValue(AutoSizeModeProperty, value); }
        public string PopupStyle { get => (string)GetValue(PopupStyleProperty); set => SetValue(PopupStyleProperty, value); }
        public bool ShowCloseButton { get => (bool)GetValue(ShowCloseButtonProperty); set => SetValue(ShowCloseButtonProperty, value); }
        public Color StatusBarBackgroundColor { get => (Color)GetValue(StatusBarBackgroundColorProperty); set => SetValue(StatusBarBackgroundColorProperty, value); }

        public event EventHandler<CancelEventArgs> Opening;

        /// <summary>The platform side of the popup; its non-public field "formsPopupViewContentTemplate" is the shown content.</summary>
        public object NativeObject => native;
        readonly PopupNative native = new PopupNative();

        sealed class PopupNative
        {
            View formsPopupViewContentTemplate;
            internal View Content { get => formsPopupViewContentTemplate; set => formsPopupViewContentTemplate = value; }
        }

        public void Show() => IsOpen = true;
        public void Dismiss() => IsOpen = false;
        public Task ShowAsync() { Show(); return Task.CompletedTask; }
        public Task DismissAsync() { Dismiss(); return Task.CompletedTask; }

        // Runs while IsOpen is being set to true; returns the value it ends up with.
        bool Open()
        {
            Clear();
            var content = PopupView?.ContentTemplate?.CreateContent() as View;
            if (PopupView?.ShowFooter == true && PopupView.FooterTemplate?.CreateContent() is View footer)
                content = content == null ? footer : new StackLayout { Children = { content, footer } };
            if (content != null)
            {
                content.Parent = this;
                SetInheritedBindingContext(content, BindingContext);
                native.Content = content;
            }
            var args = new CancelEventArgs();
            Opening?.Invoke(this, args);
            if (args.Cancel)
                Clear();
            return !args.Cancel;
        }

        void Clear()
        {
            if (native.Content != null && native.Content.Parent == this)
                native.Content.Parent = null;
            native.Content = null;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (native.Content != null)
                SetInheritedBindingContext(native.Content, BindingContext);
        }
    }
}
