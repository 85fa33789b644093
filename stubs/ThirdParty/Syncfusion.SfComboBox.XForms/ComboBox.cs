// Stand-in for Syncfusion.SfComboBox.XForms (namespace Syncfusion.XForms.ComboBox): SfComboBox, a drop-down over
// DataSource. SelectedIndex, SelectedItem and SelectedValue (the DisplayMemberPath value, or the item) follow each
// other; SelectionChanged is raised with the newly selected item.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public enum MultiSelectMode { None, Token }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object value) { Value = value; }
        /// <summary>The selected item.</summary>
        public object Value { get; }
    }

    /// <summary>
    /// This stub draws no text box or drop-down list, so a user cannot pick an item, and the
    /// selection changes only through the bound properties; Syncfusion's SfComboBox shows an
    /// editable box with a drop-down list.
    /// </summary>
    public class SfComboBox : View
    {
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox),
            propertyChanged: (b, o, n) => ((SfComboBox)b).Select(((SfComboBox)b).SelectedIndex));
        public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfComboBox));
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfComboBox), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfComboBox)b).Select((int)n));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfComboBox)b).Select(((SfComboBox)b).Items().IndexOf(n)));
        public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay);
        public static readonly BindableProperty MultiSelectModeProperty = BindableProperty.Create(nameof(MultiSelectMode), typeof(MultiSelectMode), typeof(SfComboBox), MultiSelectMode.None);
        public static readonly BindableProperty IsEditableModeProperty = BindableProperty.Create(nameof(IsEditableMode), typeof(bool), typeof(SfComboBox), false);
        public static readonly BindableProperty ShowClearButtonProperty = BindableProperty.Create(nameof(ShowClearButton), typeof(bool), typeof(SfComboBox), true);
        public static readonly BindableProperty ShowBorderProperty = BindableProperty.Create(nameof(ShowBorder), typeof(bool), typeof(SfComboBox), true);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfComboBox), Color.Default);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfComboBox));
        public static readonly BindableProperty DropDownItemFontFamilyProperty = BindableProperty.Create(nameof(DropDownItemFontFamily), typeof(string), typeof(SfComboBox));
        public static readonly BindableProperty ItemPaddingProperty = BindableProperty.Create(nameof(ItemPadding), typeof(Thickness), typeof(SfComboBox), default(Thickness));

        public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }
        public MultiSelectMode MultiSelectMode { get => (MultiSelectMode)GetValue(MultiSelectModeProperty); set => SetValue(MultiSelectModeProperty, value); }
        public bool IsEditableMode { get => (bool)GetValue(IsEditableModeProperty); set => SetValue(IsEditableModeProperty, value); }
        public bool ShowClearButton { get => (bool)GetValue(ShowClearButtonProperty); set => SetValue(ShowClearButtonProperty, value); }
        public bool ShowBorder { get => (bool)GetValue(ShowBorderProperty); set => SetValue(ShowBorderProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public string DropDownItemFontFamily { get => (string)GetValue(DropDownItemFontFamilyProperty); set => SetValue(DropDownItemFontFamilyProperty, value); }
        public Thickness ItemPadding { get => (Thickness)GetValue(ItemPaddingProperty); set => SetValue(ItemPaddingProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>The DataSource items as listed.</summary>
        public IList Items() => DataSource?.Cast<object>().ToList() ?? new System.Collections.Generic.List<object>();

        /// <summary>The text shown for an item: its DisplayMemberPath property, or the item itself.</summary>
        public object DisplayValue(object item)
        {
            if (item == null || string.IsNullOrEmpty(DisplayMemberPath))
                return item;
            return item.GetType().GetRuntimeProperty(DisplayMemberPath)?.GetValue(item);
        }

        bool selecting;

        void Select(int index)
        {
            if (selecting)
                return;
            var items = Items();
            var item = index >= 0 && index < items.Count ? items[index] : null;
            var changed = !Equals(item, SelectedItem);
            selecting = true;
            SelectedIndex = index; // kept while out of range, so an index set before DataSource arrives applies then
            SelectedItem = item;
            SelectedValue = DisplayValue(item);
            selecting = false;
            if (changed && item != null)
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(item));
        }
    }
}
