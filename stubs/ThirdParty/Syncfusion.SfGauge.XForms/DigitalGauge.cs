// Stand-in for Syncfusion.SfGauge.XForms: SfDigitalGauge, a view that shows the text in Value (e.g. "01:59").
using Xamarin.Forms;

namespace Syncfusion.SfGauge.XForms
{
    public enum CharacterType { SevenSegment, EightCrossEightDotMatrix }

    public class DigitalGaugeTextStyle
    {
        public double FontSize { get; set; }
        public Color TextColor { get; set; }
    }

    /// <summary>
    /// This stub draws nothing, and Value and the character and segment settings are only stored,
    /// unlike Syncfusion's SfDigitalGauge, which renders Value as segment or dot-matrix characters.
    /// </summary>
    public class SfDigitalGauge : View
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(SfDigitalGauge));
        public static readonly BindableProperty CustomTextProperty = BindableProperty.Create(nameof(CustomText), typeof(string), typeof(SfDigitalGauge));
        public static readonly BindableProperty ModeProperty = BindableProperty.Create(nameof(Mode), typeof(string), typeof(SfDigitalGauge));
        public static readonly BindableProperty DigitCountProperty = BindableProperty.Create(nameof(DigitCount), typeof(int), typeof(SfDigitalGauge));
        public static readonly BindableProperty CharacterTypeProperty = BindableProperty.Create(nameof(CharacterType), typeof(CharacterType), typeof(SfDigitalGauge), CharacterType.SevenSegment);
        public static readonly BindableProperty SegmentTypeProperty = BindableProperty.Create(nameof(SegmentType), typeof(CharacterType), typeof(SfDigitalGauge), CharacterType.SevenSegment);
        public static readonly BindableProperty CharacterHeightProperty = BindableProperty.Create(nameof(CharacterHeight), typeof(double), typeof(SfDigitalGauge));
        public static readonly BindableProperty CharacterWidthProperty = BindableProperty.Create(nameof(CharacterWidth), typeof(double), typeof(SfDigitalGauge));
        public static readonly BindableProperty CharacterStrokeColorProperty = BindableProperty.Create(nameof(CharacterStrokeColor), typeof(Color), typeof(SfDigitalGauge), Color.Default);
        public static readonly BindableProperty SegmentStrokeWidthProperty = BindableProperty.Create(nameof(SegmentStrokeWidth), typeof(double), typeof(SfDigitalGauge));
        public static readonly BindableProperty ShowBackgroundProperty = BindableProperty.Create(nameof(ShowBackground), typeof(bool), typeof(SfDigitalGauge), true);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfDigitalGauge), Color.Default);
        public static readonly BindableProperty HeaderTextStyleProperty = BindableProperty.Create(nameof(HeaderTextStyle), typeof(DigitalGaugeTextStyle), typeof(SfDigitalGauge));

        public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public string CustomText { get => (string)GetValue(CustomTextProperty); set => SetValue(CustomTextProperty, value); }
        public string Mode { get => (string)GetValue(ModeProperty); set => SetValue(ModeProperty, value); }
        public int DigitCount { get => (int)GetValue(DigitCountProperty); set => SetValue(DigitCountProperty, value); }
        public CharacterType CharacterType { get => (CharacterType)GetValue(CharacterTypeProperty); set => SetValue(CharacterTypeProperty, value); }
        public CharacterType SegmentType { get => (CharacterType)GetValue(SegmentTypeProperty); set => SetValue(SegmentTypeProperty, value); }
        public double CharacterHeight { get => (double)GetValue(CharacterHeightProperty); set => SetValue(CharacterHeightProperty, value); }
        public double CharacterWidth { get => (double)GetValue(CharacterWidthProperty); set => SetValue(CharacterWidthProperty, value); }
        public Color CharacterStrokeColor { get => (Color)GetValue(CharacterStrokeColorProperty); set => SetValue(CharacterStrokeColorProperty, value); }
        public double SegmentStrokeWidth { get => (double)GetValue(SegmentStrokeWidthProperty); set => SetValue(SegmentStrokeWidthProperty, value); }
        public bool ShowBackground { get => (bool)GetValue(ShowBackgroundProperty); set => SetValue(ShowBackgroundProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public DigitalGaugeTextStyle HeaderTextStyle { get => (DigitalGaugeTextStyle)GetValue(HeaderTextStyleProperty); set => SetValue(HeaderTextStyleProperty, value); }
    }
}
