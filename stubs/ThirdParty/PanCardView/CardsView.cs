// Stand-in for PanCardView: CardsView / CarouselView show one item of ItemsSource at a time, built from
// ItemTemplate with the item as BindingContext. Setting SelectedIndex (a swipe) shows that item and raises
// ItemAppeared. Only the members the app uses.
using System.Collections;
using System.Linq;
using PanCardView.EventArgs;
using Xamarin.Forms;

namespace PanCardView.EventArgs
{
    public class ItemAppearedEventArgs : System.EventArgs
    {
        public ItemAppearedEventArgs(int index, object item) { Index = index; Item = item; }
        public int Index { get; }
        public object Item { get; }
    }
}

namespace PanCardView
{
    public delegate void CardsViewItemAppearedHandler(CardsView view, ItemAppearedEventArgs args);

    /// <summary>
    /// No pan gesture is handled here, unlike PanCardView, where a swipe moves between cards with
    /// an animation; in this stub the card changes only when SelectedIndex is set, and the new view
    /// replaces the old one at once.
    /// </summary>
    public class CardsView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CardsView),
            propertyChanged: (b, o, n) => ((CardsView)b).ShowSelected(false));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CardsView),
            propertyChanged: (b, o, n) => ((CardsView)b).ShowSelected(false));
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CardsView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CardsView)b).ShowSelected(true));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

        public event CardsViewItemAppearedHandler ItemAppeared;

        void ShowSelected(bool swiped)
        {
            var items = ItemsSource?.Cast<object>().ToList();
            var index = SelectedIndex;
            var item = items != null && index >= 0 && index < items.Count ? items[index] : null;
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var view = item == null ? null : template?.CreateContent() as View;
            if (view != null)
                view.BindingContext = item;
            Content = view;
            if (swiped && item != null)
                ItemAppeared?.Invoke(this, new ItemAppearedEventArgs(index, item));
        }
    }

    public class CarouselView : CardsView { }
}
