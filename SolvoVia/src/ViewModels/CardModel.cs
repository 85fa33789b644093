/*
 * Wraps one card for data binding. Most properties are plain and set once when the card is built.
 * The Mojodi and Berozresani setters also raise a change for their derived text, so bound labels
 * refresh. CardNumberText, MojodiText and BerozresaniText are worked out again on each read. The
 * Thickness properties are fixed offsets that the card template binds to.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace SolvoVia.ViewModels
{
    /// <summary>
    /// One of the customer's cards as CustomerCardList returns it (StaticModels.Cardsource). The
    /// balance is that of the card's account (HesabID, HesabType).
    /// </summary>
    public class CardModel : INotifyPropertyChanged
    {
        public int ID { get; set; }
        public int Count { get; set; }
        public string CardNumber { get; set; }
        public long HesabID { get; set; }
        public int HesabType { get; set; }
        public string HesabTypeName { get; set; }
        public string CardStatusText { get; set; }

        /// <summary>
        /// The 16 digits in groups of four: 6037991234567890 gives 6037-9912-3456-7890.
        /// </summary>
        public string CardNumberText
        {
            get
            {
                // Anything that is not a digit is dropped and a null number counts as empty.
                // (Length + 3) / 4 rounds up the group count, so the last group may be short: 10
                // digits give 3 groups, "1234-5678-90". No digits give 0 groups and an empty
                // string.
                string digits = new string((CardNumber ?? "").Where(char.IsDigit).ToArray());
                return string.Join("-", Enumerable.Range(0, (digits.Length + 3) / 4)
                    .Select(i => digits.Substring(i * 4, Math.Min(4, digits.Length - i * 4))));
            }
        }

        private double _Mojodi;
        public double Mojodi
        {
            get { return _Mojodi; }
            set
            {
                // MojodiText has no setter and is read from this field, so the setter has to
                // announce it as well. Without the second notification the formatted balance on
                // the card would not update.
                _Mojodi = value;
                OnPropertyChanged("Mojodi");
                OnPropertyChanged("MojodiText");
            }
        }
        public string MojodiText
        {
            // "n0" uses the current culture's thousands separators and rounds to a whole number,
            // so with comma grouping 1234567.6 shows as "1,234,568 ریال".
            get { return _Mojodi.ToString("n0") + " ریال"; }
        }

        private DateTime _Berozresani;
        public DateTime Berozresani
        {
            get { return _Berozresani; }
            set
            {
                // BerozresaniText is computed from this field, so the setter raises a change for
                // it as well as for Berozresani.
                _Berozresani = value;
                OnPropertyChanged("Berozresani");
                OnPropertyChanged("BerozresaniText");
            }
        }
        public string BerozresaniText
        {
            get { return _Berozresani.ToPersianDateString(DateTimeExtension.PersianDateType.ShortDateTime); }
        }

        // The dashboard's card template puts every row in one grid cell and places them by these
        // top margins.
        public Thickness CardNumber_Margin { get { return new Thickness(0, 70, 0, 0); } }
        public Thickness HesabTypeName_Margin { get { return new Thickness(10, 110, 10, 0); } }
        public Thickness Mojodi_Margin { get { return new Thickness(10, 135, 10, 0); } }
        public Thickness RefreshDate_Margin { get { return new Thickness(10, 160, 10, 0); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
