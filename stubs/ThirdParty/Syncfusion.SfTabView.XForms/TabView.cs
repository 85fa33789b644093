// Stand-in for Syncfusion.SfTabView.XForms (namespace Syncfusion.XForms.TabView): SfTabView shows the Content of
// its selected SfTabItem as its own Content; setting SelectedIndex switches tabs and raises SelectionChanged.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/xamarin", "Syncfusion.XForms.TabView")]

namespace Syncfusion.XForms.TabView
{
    public enum TabDisplayMode { Default, Text }
    public enum TabHeaderDirection { LeftToRight, RightToLeft }
    public enum IndicatorPlacement { Bottom, Top }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(int index) { Index = index; }
        public int Index { get; }
    }

    /// <summary>One tab: a Title (text, or a View such as a Label) and the Content shown when it is selected.</summary>
    public class SfTabItem : View
    {
        /// <summary>
        /// Title and the colour and font settings are only stored: this stub draws no tab header
        /// strip, unlike Syncfusion's SfTabView, which shows each item's Title in a header the user
        /// taps to select it.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(object), typeof(SfTabItem));
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(SfTabItem));
        public static readonly BindableProperty TitleFontFamilyProperty = BindableProperty.Create(nameof(TitleFontFamily), typeof(string), typeof(SfTabItem));
        public static readonly BindableProperty HeaderTextColorProperty = BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(SfTabItem), Color.Default);
        public static readonly BindableProperty SelectionColorProperty = BindableProperty.Create(nameof(SelectionColor), typeof(Color), typeof(SfTabItem), Color.Default);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfTabItem), Color.Default);

        public object Title { get => GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public string TitleFontFamily { get => (string)GetValue(TitleFontFamilyProperty); set => SetValue(TitleFontFamilyProperty, value); }
        public Color HeaderTextColor { get => (Color)GetValue(HeaderTextColorProperty); set => SetValue(HeaderTextColorProperty, value); }
        public Color SelectionColor { get => (Color)GetValue(SelectionColorProperty); set => SetValue(SelectionColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    }

    [ContentProperty(nameof(Items))]
    public class SfTabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfTabView)b).OnSelectedIndexChanged((int)n));
        /// <summary>
        /// These header and indicator settings are only stored, since no header or indicator is
        /// drawn here.
        /// </summary>
        public static readonly BindableProperty DisplayModeProperty = BindableProperty.Create(nameof(DisplayMode), typeof(TabDisplayMode), typeof(SfTabView), TabDisplayMode.Default);
        public static readonly BindableProperty VisibleHeaderCountProperty = BindableProperty.Create(nameof(VisibleHeaderCount), typeof(int), typeof(SfTabView), -1);
        public static readonly BindableProperty TabHeaderDirectionProperty = BindableProperty.Create(nameof(TabHeaderDirection), typeof(TabHeaderDirection), typeof(SfTabView), TabHeaderDirection.LeftToRight);
        public static readonly BindableProperty IndicatorPlacementProperty = BindableProperty.Create(nameof(IndicatorPlacement), typeof(IndicatorPlacement), typeof(SfTabView), IndicatorPlacement.Bottom);
        public static readonly BindableProperty IndicatorProperty = BindableProperty.Create(nameof(Indicator), typeof(View), typeof(SfTabView));

        public SfTabView()
        {
            Items.CollectionChanged += OnItemsChanged;
        }

        public ObservableCollection<SfTabItem> Items { get; } = new ObservableCollection<SfTabItem>();
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public TabDisplayMode DisplayMode { get => (TabDisplayMode)GetValue(DisplayModeProperty); set => SetValue(DisplayModeProperty, value); }
        public int VisibleHeaderCount { get => (int)GetValue(VisibleHeaderCountProperty); set => SetValue(VisibleHeaderCountProperty, value); }
        public TabHeaderDirection TabHeaderDirection { get => (TabHeaderDirection)GetValue(TabHeaderDirectionProperty); set => SetValue(TabHeaderDirectionProperty, value); }
        public IndicatorPlacement IndicatorPlacement { get => (IndicatorPlacement)GetValue(IndicatorPlacementProperty); set => SetValue(IndicatorPlacementProperty, value); }
        public View Indicator { get => (View)GetValue(IndicatorProperty); set => SetValue(IndicatorProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (SfTabItem item in e.OldItems)
                    item.PropertyChanged -= OnItemPropertyChanged;
            if (e.NewItems != null)
                foreach (SfTabItem item in e.NewItems)
                    item.PropertyChanged += OnItemPropertyChanged;
            ShowSelected();
        }

        void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SfTabItem.Content))
                ShowSelected();
        }

        void OnSelectedIndexChanged(int index)
        {
            ShowSelected();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(index));
        }

        /// <summary>
        /// Only a change to SelectedIndex switches tabs in this stub, while in Syncfusion's control
        /// tapping a header also does.
        /// </summary>
        void ShowSelected()
        {
            var index = SelectedIndex;
            Content = index >= 0 && index < Items.Count ? Items[index].Content : null;
        }
    }
}
