// Stand-in for Syncfusion.Core.XForms: SfBorder, SfShimmer, SfAvatarView, the gradient brush types,
// Syncfusion.XForms.Core.CancelEventArgs, Syncfusion.Licensing and Syncfusion.ListView.XForms.SwipeEventArgs.
// Plain Xamarin.Forms views holding their content; only the members the app uses.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.Core
{
    /// <summary>Arguments of SfPopupLayout.Opening; setting Cancel keeps the popup closed.</summary>
    public class CancelEventArgs : System.EventArgs
    {
        public bool Cancel { get; set; }
    }
}

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>Accepts the key and unlocks nothing: nothing in the stand-ins checks a licence.</summary>
        public static void RegisterLicense(string licenseKey) { }
    }
}

namespace Syncfusion.ListView.XForms
{
    public class SwipeEventArgs : System.EventArgs
    {
        public SwipeEventArgs(object dataItem) { DataItem = dataItem; }
        public object DataItem { get; }
    }
}

namespace Syncfusion.XForms.Border
{
    /// <summary>A ContentView with a border colour, width and corner radius.</summary>
    public class SfBorder : ContentView
    {
        /// <summary>
        /// These three values are only stored: this stub draws no border or rounded corners around
        /// its content, unlike Syncfusion's SfBorder, which renders them.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfBorder), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(SfBorder), 1d);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfBorder), default(Thickness));

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public Thickness CornerRadius { get => (Thickness)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }
}

namespace Syncfusion.XForms.Shimmer
{
    public enum ShimmerTypes { Feed, Beam }

    /// <summary>A ContentView that stands for a loading placeholder while IsActive is true (CustomView is the placeholder).</summary>
    public class SfShimmer : ContentView
    {
        /// <summary>
        /// IsActive, Type and CustomView are only stored: this stub always shows its Content and
        /// never a placeholder or shimmer animation, unlike Syncfusion's SfShimmer, which shows the
        /// animated placeholder while IsActive is true.
        /// </summary>
        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(SfShimmer), true);
        public static readonly BindableProperty TypeProperty = BindableProperty.Create(nameof(Type), typeof(ShimmerTypes), typeof(SfShimmer), ShimmerTypes.Feed);
        public static readonly BindableProperty CustomViewProperty = BindableProperty.Create(nameof(CustomView), typeof(View), typeof(SfShimmer));
        public static readonly BindableProperty BaseColorProperty = BindableProperty.Create(nameof(BaseColor), typeof(Color), typeof(SfShimmer), Color.Default);
        public static readonly BindableProperty HighlightColorProperty = BindableProperty.Create(nameof(HighlightColor), typeof(Color), typeof(SfShimmer), Color.Default);

        public bool IsActive { get => (bool)GetValue(IsActiveProperty); set => SetValue(IsActiveProperty, value); }
        public ShimmerTypes Type { get => (ShimmerTypes)GetValue(TypeProperty); set => SetValue(TypeProperty, value); }
        public View CustomView { get => (View)GetValue(CustomViewProperty); set => SetValue(CustomViewProperty, value); }
        public Color BaseColor { get => (Color)GetValue(BaseColorProperty); set => SetValue(BaseColorProperty, value); }
        public Color HighlightColor { get => (Color)GetValue(HighlightColorProperty); set => SetValue(HighlightColorProperty, value); }
    }
}

namespace Syncfusion.XForms.AvatarView
{
    public enum ContentType { Initials, Custom }
    public enum AvatarShape { Circle }
    public enum AvatarSize { Medium }
    public enum InitialsType { DoubleCharacter }

    /// <summary>A ContentView showing a picture (ImageSource) or the initials of a name.</summary>
    public class SfAvatarView : ContentView
    {
        /// <summary>
        /// These values are only stored: this stub draws no picture, initials or avatar shape,
        /// unlike Syncfusion's SfAvatarView, which renders the image or the initials inside the
        /// chosen shape.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(SfAvatarView));
        public static readonly BindableProperty ContentTypeProperty = BindableProperty.Create(nameof(ContentType), typeof(ContentType), typeof(SfAvatarView), ContentType.Initials);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfAvatarView), default(Thickness));
        public static readonly BindableProperty AvatarShapeProperty = BindableProperty.Create(nameof(AvatarShape), typeof(AvatarShape), typeof(SfAvatarView), AvatarShape.Circle);
        public static readonly BindableProperty AvatarSizeProperty = BindableProperty.Create(nameof(AvatarSize), typeof(AvatarSize), typeof(SfAvatarView), AvatarSize.Medium);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(SfAvatarView), 0d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfAvatarView));
        public static readonly BindableProperty InitialsColorProperty = BindableProperty.Create(nameof(InitialsColor), typeof(Color), typeof(SfAvatarView), Color.Default);
        public static readonly BindableProperty InitialsTypeProperty = BindableProperty.Create(nameof(InitialsType), typeof(InitialsType), typeof(SfAvatarView), InitialsType.DoubleCharacter);

        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        public ContentType ContentType { get => (ContentType)GetValue(ContentTypeProperty); set => SetValue(ContentTypeProperty, value); }
        public Thickness CornerRadius { get => (Thickness)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public AvatarShape AvatarShape { get => (AvatarShape)GetValue(AvatarShapeProperty); set => SetValue(AvatarShapeProperty, value); }
        public AvatarSize AvatarSize { get => (AvatarSize)GetValue(AvatarSizeProperty); set => SetValue(AvatarSizeProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public Color InitialsColor { get => (Color)GetValue(InitialsColorProperty); set => SetValue(InitialsColorProperty, value); }
        public InitialsType InitialsType { get => (InitialsType)GetValue(InitialsTypeProperty); set => SetValue(InitialsTypeProperty, value); }
    }
}

namespace Syncfusion.XForms.Graphics
{
    public abstract class SfGradientBrush : BindableObject { }

    public class SfLinearGradientBrush : SfGradientBrush
    {
        public ObservableCollection<SfGradientStop> GradientStops { get; } = new ObservableCollection<SfGradientStop>();
    }

    public class SfGradientStop : BindableObject
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SfGradientStop), Color.Default);
        public static readonly BindableProperty OffsetProperty = BindableProperty.Create(nameof(Offset), typeof(double), typeof(SfGradientStop), 0d);

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public double Offset { get => (double)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }
    }
}
