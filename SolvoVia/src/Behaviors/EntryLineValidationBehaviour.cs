using Xamarin.Forms;

namespace SolvoVia.Behaviors
{
    /// <summary>
    /// Marks an entry whose value failed validation: while IsValid is false its text is red.
    /// </summary>
    public class EntryLineValidationBehaviour : Behavior<Entry>
    {
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(EntryLineValidationBehaviour), true,
                propertyChanged: (bindable, oldValue, newValue) => ((EntryLineValidationBehaviour)bindable).UpdateEntry());

        private Entry entry;
        private Color validColor;

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            entry = bindable;
            validColor = bindable.TextColor;
            // The behaviour takes the entry's binding context, so IsValid can bind to the view
            // model like the entry's Text does.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += Entry_BindingContextChanged;
            UpdateEntry();
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.BindingContextChanged -= Entry_BindingContextChanged;
            entry = null;
            base.OnDetachingFrom(bindable);
        }

        private void Entry_BindingContextChanged(object sender, System.EventArgs e)
        {
            BindingContext = ((Entry)sender).BindingContext;
        }

        private void UpdateEntry()
        {
            if (entry != null)
            {
                entry.TextColor = IsValid ? validColor : Color.Red;
            }
        }
    }
}
