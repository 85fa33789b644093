// Stand-in for Syncfusion.Buttons.XForms (namespace Syncfusion.XForms.Buttons): SfButton, SfCheckBox,
// SfSegmentedControl and their helper types, as plain Xamarin.Forms views with only the members the app uses.
using System;
using System.Collections;
using System.Windows.Input;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    /// <summary>A button that is a ContentView: it shows Text or its Content (or ContentTemplate) and raises Clicked.</summary>
    public class SfButton : ContentView
    {
        /// <summary>
        /// No renderer draws this view, so the text colour, font, corner radius, border, shadow,
        /// icon, alignment and gradient below are only stored, whereas Syncfusion's SfButton paints
        /// them.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfButton));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfButton), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfButton), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfButton));
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfButton), default(Thickness));
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfButton), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(SfButton), 0d);
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(SfButton), false);
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(SfButton));
        public static readonly BindableProperty ShowIconProperty = BindableProperty.Create(nameof(ShowIcon), typeof(bool), typeof(SfButton), false);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(SfButton), TextAlignment.Center);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(SfButton), TextAlignment.Center);
        public static readonly BindableProperty BackgroundGradientProperty = BindableProperty.Create(nameof(BackgroundGradient), typeof(SfGradientBrush), typeof(SfButton));
        public static readonly BindableProperty IsClickableProperty = BindableProperty.Create(nameof(IsClickable), typeof(bool), typeof(SfButton), true);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SfButton));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SfButton));
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(SfButton),
            propertyChanged: (b, o, n) => ((SfButton)b).Content = (n as DataTemplate)?.CreateContent() as View);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public Thickness CornerRadius { get => (Thickness)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        public bool ShowIcon { get => (bool)GetValue(ShowIconProperty); set => SetValue(ShowIconProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public SfGradientBrush BackgroundGradient { get => (SfGradientBrush)GetValue(BackgroundGradientProperty); set => SetValue(BackgroundGradientProperty, value); }
        /// <summary>False makes taps do nothing, like IsEnabled = false but without the disabled look.</summary>
        public bool IsClickable { get => (bool)GetValue(IsClickableProperty); set => SetValue(IsClickableProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }

        /// <summary>
        /// No touch reaches this view; Clicked and Command run only when SendClicked is called,
        /// whereas a real SfButton raises them on a tap.
        /// </summary>
        public event EventHandler<EventArgs> Clicked;

        /// <summary>A tap, as Xamarin.Forms Button.SendClicked: when enabled and clickable, runs Command and raises Clicked.</summary>
        public void SendClicked()
        {
            if (!IsEnabled || !IsClickable)
                return;
            var command = Command;
            if (command != null && command.CanExecute(CommandParameter))
                command.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A check box; Toggled is raised when IsChecked changes.</summary>
    public class SfCheckBox : View
    {
        /// <summary>
        /// IsChecked changes only when it is set in code or through a binding; unlike Syncfusion's
        /// SfCheckBox, a tap does not flip it.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(SfCheckBox), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfCheckBox)b).Toggled?.Invoke(b, new ToggledEventArgs((bool)n)));
        public static readonly BindableProperty CheckedColorProperty = BindableProperty.Create(nameof(CheckedColor), typeof(Color), typeof(SfCheckBox), Color.Default);
        public static readonly BindableProperty UncheckedColorProperty = BindableProperty.Create(nameof(UncheckedColor), typeof(Color), typeof(SfCheckBox), Color.Default);

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public Color CheckedColor { get => (Color)GetValue(CheckedColorProperty); set => SetValue(CheckedColorProperty, value); }
        public Color UncheckedColor { get => (Color)GetValue(UncheckedColorProperty); set => SetValue(UncheckedColorProperty, value); }

        public event EventHandler<ToggledEventArgs> Toggled;
    }

    /// <summary>Shared by radio buttons that form one group.</summary>
    public class SfRadioGroupKey { }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(int index) { Index = index; }
        public int Index { get; }
    }

    /// <summary>
    /// These settings are only stored; no selection indicator is drawn in this stub.
    /// </summary>
    public class SelectionIndicatorSettings : BindableObject
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SelectionIndicatorSettings), Color.Default);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(SelectionIndicatorSettings), 0d);
        public static readonly BindableProperty StrokeThicknessProperty = BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(SelectionIndicatorSettings), 0d);

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
    }

    /// <summary>A row of segments (ItemsSource); setting SelectedIndex raises SelectionChanged.</summary>
    public class SfSegmentedControl : View
    {
        /// <summary>
        /// Segments are neither drawn nor tappable here, unlike Syncfusion's control, where tapping
        /// a segment selects it; the selection changes only when SelectedIndex is set, and the
        /// size, colour and animation properties below are only stored.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfSegmentedControl));
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfSegmentedControl), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfSegmentedControl)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs((int)n)));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfSegmentedControl), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfSegmentedControl));
        public static readonly BindableProperty FontColorProperty = BindableProperty.Create(nameof(FontColor), typeof(Color), typeof(SfSegmentedControl), Color.Default);
        public static readonly BindableProperty SelectionTextColorProperty = BindableProperty.Create(nameof(SelectionTextColor), typeof(Color), typeof(SfSegmentedControl), Color.Default);
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(double), typeof(SfSegmentedControl), 0d);
        public static readonly BindableProperty SegmentBackgroundColorProperty = BindableProperty.Create(nameof(SegmentBackgroundColor), typeof(Color), typeof(SfSegmentedControl), Color.Default);
        public static readonly BindableProperty SegmentBorderColorProperty = BindableProperty.Create(nameof(SegmentBorderColor), typeof(Color), typeof(SfSegmentedControl), Color.Default);
        public static readonly BindableProperty SegmentBorderThicknessProperty = BindableProperty.Create(nameof(SegmentBorderThickness), typeof(double), typeof(SfSegmentedControl), 0d);
        public static readonly BindableProperty SegmentCornerRadiusProperty = BindableProperty.Create(nameof(SegmentCornerRadius), typeof(double), typeof(SfSegmentedControl), 0d);
        public static readonly BindableProperty SegmentHeightProperty = BindableProperty.Create(nameof(SegmentHeight), typeof(double), typeof(SfSegmentedControl), -1d);
        public static readonly BindableProperty SegmentWidthProperty = BindableProperty.Create(nameof(SegmentWidth), typeof(double), typeof(SfSegmentedControl), -1d);
        public static readonly BindableProperty SegmentPaddingProperty = BindableProperty.Create(nameof(SegmentPadding), typeof(double), typeof(SfSegmentedControl), 0d);
        public static readonly BindableProperty SelectionAnimationDurationProperty = BindableProperty.Create(nameof(SelectionAnimationDuration), typeof(int), typeof(SfSegmentedControl), 0);
        public static readonly BindableProperty SelectionIndicatorSettingsProperty = BindableProperty.Create(nameof(SelectionIndicatorSettings), typeof(SelectionIndicatorSettings), typeof(SfSegmentedControl));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public Color FontColor { get => (Color)GetValue(FontColorProperty); set => SetValue(FontColorProperty, value); }
        public Color SelectionTextColor { get => (Color)GetValue(SelectionTextColorProperty); set => SetValue(SelectionTextColorProperty, value); }
        public double BorderThickness { get => (double)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
        public Color SegmentBackgroundColor { get => (Color)GetValue(SegmentBackgroundColorProperty); set => SetValue(SegmentBackgroundColorProperty, value); }
        public Color SegmentBorderColor { get => (Color)GetValue(SegmentBorderColorProperty); set => SetValue(SegmentBorderColorProperty, value); }
        public double SegmentBorderThickness { get => (double)GetValue(SegmentBorderThicknessProperty); set => SetValue(SegmentBorderThicknessProperty, value); }
        public double SegmentCornerRadius { get => (double)GetValue(SegmentCornerRadiusProperty); set => SetValue(SegmentCornerRadiusProperty, value); }
        public double SegmentHeight { get => (double)GetValue(SegmentHeightProperty); set => SetValue(SegmentHeightProperty, value); }
        public double SegmentWidth { get => (double)GetValue(SegmentWidthProperty); set => SetValue(SegmentWidthProperty, value); }
        public double SegmentPadding { get => (double)GetValue(SegmentPaddingProperty); set => SetValue(SegmentPaddingProperty, value); }
        public int SelectionAnimationDuration { get => (int)GetValue(SelectionAnimationDurationProperty); set => SetValue(SelectionAnimationDurationProperty, value); }
        public SelectionIndicatorSettings SelectionIndicatorSettings { get => (SelectionIndicatorSettings)GetValue(SelectionIndicatorSettingsProperty); set => SetValue(SelectionIndicatorSettingsProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }
}
