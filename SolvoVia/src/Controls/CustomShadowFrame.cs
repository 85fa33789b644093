/*
 * Five bindable double properties hold the frame's border width, corner radius, shadow offsets and
 * shadow opacity, each defaulting to 0. Each CLR property reads and writes only through GetValue
 * and SetValue, so XAML, styles and bindings can set them, and every change raises the
 * property-changed notification that a renderer can observe.
 */
using Xamarin.Forms;

namespace SolvoVia.Controls
{
    /// <summary>
    /// A Frame whose shadow and border the phone's renderer draws from these values.
    /// </summary>
    public class CustomShadowFrame : Frame
    {
        /// <summary>
        /// The default must stay the double literal 0d, because BindableProperty.Create checks the
        /// default against typeof(double) and would throw on an int 0.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(CustomShadowFrame), 0d);
        public static readonly BindableProperty RadiusProperty = BindableProperty.Create(nameof(Radius), typeof(double), typeof(CustomShadowFrame), 0d);
        public static readonly BindableProperty ShadowOffSetHeightProperty = BindableProperty.Create(nameof(ShadowOffSetHeight), typeof(double), typeof(CustomShadowFrame), 0d);
        public static readonly BindableProperty ShadowOffsetWidthProperty = BindableProperty.Create(nameof(ShadowOffsetWidth), typeof(double), typeof(CustomShadowFrame), 0d);
        public static readonly BindableProperty ShadowOpacityProperty = BindableProperty.Create(nameof(ShadowOpacity), typeof(double), typeof(CustomShadowFrame), 0d);

        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public double Radius { get => (double)GetValue(RadiusProperty); set => SetValue(RadiusProperty, value); }
        /// <summary>
        /// This name is spelled ShadowOffSetHeight while its partner is ShadowOffsetWidth; XAML
        /// must use both spellings exactly.
        /// </summary>
        public double ShadowOffSetHeight { get => (double)GetValue(ShadowOffSetHeightProperty); set => SetValue(ShadowOffSetHeightProperty, value); }
        public double ShadowOffsetWidth { get => (double)GetValue(ShadowOffsetWidthProperty); set => SetValue(ShadowOffsetWidthProperty, value); }
        public double ShadowOpacity { get => (double)GetValue(ShadowOpacityProperty); set => SetValue(ShadowOpacityProperty, value); }
    }
}
