// Stand-in for Syncfusion.SfNumericTextBox.XForms: SfNumericTextBox, a number entry. Typing sets Text, which is
// parsed with Culture into Value (a double, or null when empty and AllowNull); setting Value rewrites Text.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Syncfusion.SfNumericTextBox.XForms
{
    public enum GroupSeparatorMode { Always, LostFocus }

    public class ValueEventArgs : EventArgs
    {
        public ValueEventArgs(object value) { Value = value; }
        public object Value { get; }
    }

    public class SfNumericTextBox : View
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(object), typeof(SfNumericTextBox), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfNumericTextBox)b).OnValueChanged(n));
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfNumericTextBox), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfNumericTextBox)b).OnTextChanged((string)o, (string)n));
        public static readonly BindableProperty CultureProperty = BindableProperty.Create(nameof(Culture), typeof(CultureInfo), typeof(SfNumericTextBox));
        public static readonly BindableProperty AllowNullProperty = BindableProperty.Create(nameof(AllowNull), typeof(bool), typeof(SfNumericTextBox), false);
        public static readonly BindableProperty MaximumNumberDecimalDigitsProperty = BindableProperty.Create(nameof(MaximumNumberDecimalDigits), typeof(int), typeof(SfNumericTextBox), 2);
        public static readonly BindableProperty AllowDefaultDecimalDigitsProperty = BindableProperty.Create(nameof(AllowDefaultDecimalDigits), typeof(bool), typeof(SfNumericTextBox), true);
        public static readonly BindableProperty EnableGroupSeparatorProperty = BindableProperty.Create(nameof(EnableGroupSeparator), typeof(bool), typeof(SfNumericTextBox), false);
        public static readonly BindableProperty GroupSeparatorModeProperty = BindableProperty.Create(nameof(GroupSeparatorMode), typeof(GroupSeparatorMode), typeof(SfNumericTextBox), GroupSeparatorMode.Always);
        /// <summary>
        /// FormatString and EnableGroupSeparator are only stored in this stub: Text is plain
        /// Convert.ToString of Value in Culture, unlike Syncfusion's control, which shows the value
        /// formatted by FormatString and, when enabled, with group separators.
        /// </summary>
        public static readonly BindableProperty FormatStringProperty = BindableProperty.Create(nameof(FormatString), typeof(string), typeof(SfNumericTextBox));
        /// <summary>
        /// Watermark, font, colour, border and ReturnType are only stored here and nothing is
        /// drawn, whereas Syncfusion's control renders them on the entry.
        /// </summary>
        public static readonly BindableProperty WatermarkProperty = BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfNumericTextBox));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfNumericTextBox), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfNumericTextBox));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfNumericTextBox), Color.Default);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfNumericTextBox), Color.Default);
        public static readonly BindableProperty ReturnTypeProperty = BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(SfNumericTextBox), ReturnType.Default);

        public object Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public CultureInfo Culture { get => (CultureInfo)GetValue(CultureProperty); set => SetValue(CultureProperty, value); }
        public bool AllowNull { get => (bool)GetValue(AllowNullProperty); set => SetValue(AllowNullProperty, value); }
        public int MaximumNumberDecimalDigits { get => (int)GetValue(MaximumNumberDecimalDigitsProperty); set => SetValue(MaximumNumberDecimalDigitsProperty, value); }
        public bool AllowDefaultDecimalDigits { get => (bool)GetValue(AllowDefaultDecimalDigitsProperty); set => SetValue(AllowDefaultDecimalDigitsProperty, value); }
        public bool EnableGroupSeparator { get => (bool)GetValue(EnableGroupSeparatorProperty); set => SetValue(EnableGroupSeparatorProperty, value); }
        public GroupSeparatorMode GroupSeparatorMode { get => (GroupSeparatorMode)GetValue(GroupSeparatorModeProperty); set => SetValue(GroupSeparatorModeProperty, value); }
        public string FormatString { get => (string)GetValue(FormatStringProperty); set => SetValue(FormatStringProperty, value); }
        public string Watermark { get => (string)GetValue(WatermarkProperty); set => SetValue(WatermarkProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public ReturnType ReturnType { get => (ReturnType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }

        public event EventHandler<ValueEventArgs> ValueChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;

        bool syncing;
        CultureInfo NumberCulture => Culture ?? CultureInfo.CurrentCulture;

        void OnValueChanged(object value)
        {
            if (!syncing)
            {
                syncing = true;
                Text = value == null ? "" : Convert.ToString(value, NumberCulture);
                syncing = false;
            }
            ValueChanged?.Invoke(this, new ValueEventArgs(value));
        }

        void OnTextChanged(string oldText, string newText)
        {
            if (!syncing)
            {
                object value = Value;
                if (string.IsNullOrWhiteSpace(newText))
                    value = AllowNull ? null : (object)0d;
                else if (double.TryParse(newText, NumberStyles.Number, NumberCulture, out var number))
                    value = Math.Round(number, Math.Max(0, Math.Min(15, MaximumNumberDecimalDigits)));
                syncing = true;
                Value = value;
                syncing = false;
            }
            TextChanged?.Invoke(this, new TextChangedEventArgs(oldText, newText));
        }
    }
}
