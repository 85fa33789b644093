// Stand-in for Syncfusion.SfBusyIndicator.XForms: SfBusyIndicator, a view (a ContentView, as XAML gives it Padding)
// that says "busy" while IsBusy is true.
using Xamarin.Forms;

namespace Syncfusion.SfBusyIndicator.XForms
{
    public enum AnimationTypes { Ball, Gear, SingleCircle, CircularMaterial, SingleCircleMaterial, DottedCircularFluent, Cupertino }

    public class SfBusyIndicator : ContentView
    {
        /// <summary>
        /// IsBusy and the other values are only stored: this stub draws no animation or title,
        /// unlike Syncfusion's SfBusyIndicator, which animates its indicator while IsBusy is true.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfBusyIndicator), false);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(SfBusyIndicator));
        public static readonly BindableProperty AnimationTypeProperty = BindableProperty.Create(nameof(AnimationType), typeof(AnimationTypes), typeof(SfBusyIndicator), AnimationTypes.Ball);
        public static readonly BindableProperty EnableAnimationProperty = BindableProperty.Create(nameof(EnableAnimation), typeof(bool), typeof(SfBusyIndicator), true);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfBusyIndicator), Color.Default);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfBusyIndicator));
        public static readonly BindableProperty ViewBoxWidthProperty = BindableProperty.Create(nameof(ViewBoxWidth), typeof(int), typeof(SfBusyIndicator));
        public static readonly BindableProperty ViewBoxHeightProperty = BindableProperty.Create(nameof(ViewBoxHeight), typeof(int), typeof(SfBusyIndicator));

        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public AnimationTypes AnimationType { get => (AnimationTypes)GetValue(AnimationTypeProperty); set => SetValue(AnimationTypeProperty, value); }
        public bool EnableAnimation { get => (bool)GetValue(EnableAnimationProperty); set => SetValue(EnableAnimationProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public int ViewBoxWidth { get => (int)GetValue(ViewBoxWidthProperty); set => SetValue(ViewBoxWidthProperty, value); }
        public int ViewBoxHeight { get => (int)GetValue(ViewBoxHeightProperty); set => SetValue(ViewBoxHeightProperty, value); }
    }
}
