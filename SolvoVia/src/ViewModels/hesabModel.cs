/*
 * Holds one account for display and binding. Identity and naming values are plain properties,
 * while Mojodi, bardasht and Berozresani each keep a backing field. Each of those setters raises a
 * change notice for the value and for its read-only text twin, so labels bound to the text refresh
 * whenever the value is set.
 */
using System;
using System.ComponentModel;

namespace SolvoVia.ViewModels
{
    /// <summary>
    /// One of the customer's accounts as CustumersAccounts returns it (StaticModels.Hesabsource).
    /// A balance refresh sets Mojodi, bardasht and Berozresani, and the bound texts follow.
    /// </summary>
    public class hesabModel : INotifyPropertyChanged
    {
        public int ID { get; set; }
        public int Count { get; set; }
        public long hesabID { get; set; }
        /// <summary>
        /// The account group (Hesab.fldMainGrp), sent with hesabID to every account call.
        /// </summary>
        public int HesabType { get; set; }
        public string Hesabname { get; set; }
        public string HesabTypeName { get; set; }

        private double _Mojodi;
        public double Mojodi
        {
            get { return _Mojodi; }
            set
            {
                _Mojodi = value;
                OnPropertyChanged("Mojodi");
                // MojodiText has no setter of its own, so this second notice is the only thing
                // that makes a label bound to it redraw.
                OnPropertyChanged("MojodiText");
            }
        }
        public string MojodiText
        {
            // n0 rounds to a whole number with the current culture's group separators, e.g.
            // 1234567.6 shows as 1,234,568 under en-US, and then the rial unit is appended.
            get { return _Mojodi.ToString("n0") + " ریال"; }
        }

        private double _bardasht;
        public double bardasht
        {
            get { return _bardasht; }
            set
            {
                _bardasht = value;
                OnPropertyChanged("bardasht");
                OnPropertyChanged("bardashtText");
            }
        }
        public string bardashtText
        {
            get { return _bardasht.ToString("n0") + " ریال"; }
        }

        private DateTime _Berozresani;
        public DateTime Berozresani
        {
            get { return _Berozresani; }
            set
            {
                _Berozresani = value;
                OnPropertyChanged("Berozresani");
                OnPropertyChanged("BerozresaniText");
            }
        }
        public string BerozresaniText
        {
            get { return _Berozresani.ToPersianDateString(DateTimeExtension.PersianDateType.ShortDateTime); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
