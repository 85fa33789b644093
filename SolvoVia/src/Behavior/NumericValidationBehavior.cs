using System.Linq;
using Xamarin.Forms;

namespace SolvoVia.Behavior
{
    /// <summary>
    /// The entry behaviour of the Sheba page (Galridex_TransferShebaMain.xaml, Type="IbanNumeric"):
    /// the entry keeps only the digits of what is typed or pasted, so "IR", spaces and dashes drop out.
    /// </summary>
    public class NumericValidationBehavior : Behavior<Entry>
    {
        public string Type { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (Type != "IbanNumeric" || e.NewTextValue == null)
                return;
            var digits = new string(e.NewTextValue.ConvertDigitChar().Where(char.IsDigit).ToArray());
            if (digits != e.NewTextValue)
                ((Entry)sender).Text = digits;
        }
    }
}
