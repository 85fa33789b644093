// Stand-in for Bit.Client.Xamarin.Controls (bit framework): the XAML init call, the global style dictionary, the
// ImageResource and RelayCommandValueConverter markup extensions, and BitDateTimePicker. Only what the app uses.
using System;
using System.Globalization;
using NodaTime;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XmlnsDefinition("https://bitframework.com", "Bit.View")]
[assembly: XmlnsDefinition("https://bitframework.com", "Bit.View.Controls")]

namespace Bit.View
{
    public static class BitCSharpClientControls
    {
        /// <summary>Makes sure this assembly is loaded before XAML refers to it.</summary>
        public static void XamlInit() { }
    }

    /// <summary>The styles of the bit controls, merged into the app's theme.</summary>
    public class BitGlobalStyles : ResourceDictionary { }

    /// <summary>{bit:ImageResource Id}: an image embedded as a resource of the app's assembly; with PlatformType, only on that platform.</summary>
    [ContentProperty(nameof(Id))]
    public class ImageResourceExtension : IMarkupExtension<ImageSource>
    {
        public string Id { get; set; }
        public string PlatformType { get; set; }

        public ImageSource ProvideValue(IServiceProvider serviceProvider)
        {
            if (Id == null || (PlatformType != null && PlatformType != Device.RuntimePlatform))
                return null;
            var assembly = Application.Current?.GetType().Assembly;
            return assembly == null ? ImageSource.FromResource(Id) : ImageSource.FromResource(Id, assembly);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    /// <summary>{bit:RelayCommandValueConverter}: a converter that passes the bound value through (HasLoading = false: no loading state).</summary>
    public class RelayCommandValueConverter : IValueConverter, IMarkupExtension<IValueConverter>
    {
        public bool HasLoading { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
        public IValueConverter ProvideValue(IServiceProvider serviceProvider) => this;
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }
}

namespace Bit.View.Controls
{
    /// <summary>"Fa" -> the fa culture, as the picker's Culture takes it from XAML.</summary>
    public class StringToCultureInfoConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => string.IsNullOrEmpty(value) ? CultureInfo.InvariantCulture : new CultureInfo(value);
    }

    /// <summary>A date picker: SelectedDateTime is the picked date; Culture, CalendarSystem and DateTimeDisplayFormat say how it is shown.
    /// Its ControlTemplate draws it from DisplayText and OpenPopupCommand; the command asks for the date (in DateTimeDisplayFormat
    /// and CalendarSystem) in a prompt, as the phone's calendar popup would let a person pick it.</summary>
    public class BitDateTimePicker : TemplatedView
    {
        public static readonly BindableProperty SelectedDateTimeProperty = BindableProperty.Create(nameof(SelectedDateTime), typeof(DateTime?), typeof(BitDateTimePicker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((BitDateTimePicker)b).OnPropertyChanged(nameof(DisplayText)));
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(BitDateTimePicker));
        public static readonly BindableProperty AutoCloseProperty = BindableProperty.Create(nameof(AutoClose), typeof(bool), typeof(BitDateTimePicker), false);
        public static readonly BindableProperty CultureProperty = BindableProperty.Create(nameof(Culture), typeof(CultureInfo), typeof(BitDateTimePicker));
        public static readonly BindableProperty CalendarSystemProperty = BindableProperty.Create(nameof(CalendarSystem), typeof(CalendarSystem), typeof(BitDateTimePicker));
        public static readonly BindableProperty DateTimeDisplayFormatProperty = BindableProperty.Create(nameof(DateTimeDisplayFormat), typeof(string), typeof(BitDateTimePicker));

        public DateTime? SelectedDateTime { get => (DateTime?)GetValue(SelectedDateTimeProperty); set => SetValue(SelectedDateTimeProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public bool AutoClose { get => (bool)GetValue(AutoCloseProperty); set => SetValue(AutoCloseProperty, value); }
        public CultureInfo Culture { get => (CultureInfo)GetValue(CultureProperty); set => SetValue(CultureProperty, value); }
        public CalendarSystem CalendarSystem { get => (CalendarSystem)GetValue(CalendarSystemProperty); set => SetValue(CalendarSystemProperty, value); }
        public string DateTimeDisplayFormat { get => (string)GetValue(DateTimeDisplayFormatProperty); set => SetValue(DateTimeDisplayFormatProperty, value); }

        public BitDateTimePicker()
        {
            OpenPopupCommand = new Command(async () =>
            {
                string text = await Application.Current.MainPage.DisplayPromptAsync(Text, DateTimeDisplayFormat, initialValue: DisplayText);
                var parsed = text == null ? null : Pattern().Parse(text.Trim());
                if (parsed != null && parsed.Success)
                    SelectedDateTime = parsed.Value.WithCalendar(CalendarSystem.Iso).ToDateTimeUnspecified();
            });
        }

        public System.Windows.Input.ICommand OpenPopupCommand { get; }
        /// <summary>SelectedDateTime as DateTimeDisplayFormat writes it in CalendarSystem, or Text while none is picked.</summary>
        public string DisplayText => SelectedDateTime is DateTime d ? Pattern().Format(LocalDateTime.FromDateTime(d, CalendarSystem ?? CalendarSystem.Iso)) : Text;

        NodaTime.Text.LocalDateTimePattern Pattern() =>
            NodaTime.Text.LocalDateTimePattern.Create(DateTimeDisplayFormat ?? "yyyy/MM/dd", CultureInfo.InvariantCulture)
                .WithTemplateValue(new LocalDateTime(2000, 1, 1, 0, 0).WithCalendar(CalendarSystem ?? CalendarSystem.Iso));
    }
}
