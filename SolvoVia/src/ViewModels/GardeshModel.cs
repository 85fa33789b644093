/*
 * One account transaction row for display. The stored fields raise change notifications, and
 * read-only display properties are derived from them. A row counts as a withdrawal whenever
 * Bardasht is non-zero, and as a deposit otherwise. Every setter also notifies the derived
 * properties that read its field, so bound labels, colours and icons refresh together.
 */
using System;
using System.ComponentModel;

namespace SolvoVia.ViewModels
{
    public class GardeshModel : INotifyPropertyChanged
    {
        private int _ID;
        public int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                // Each setter compares before assigning, so setting an equal value raises no
                // notification.
                if (value != _ID)
                {
                    _ID = value;
                    OnPropertyChanged("ID");
                }
            }
        }
        private long _HesabID;
        public long HesabID
        {
            get
            {
                return _HesabID;
            }
            set
            {
                if (_HesabID != value)
                {
                    _HesabID = value;
                    OnPropertyChanged("HesabID");
                }
            }
        }
        private double _Rahgiri;
        public double Rahgiri
        {
            get
            {
                return _Rahgiri;
            }
            set
            {
                if (_Rahgiri != value)
                {
                    _Rahgiri = value;
                    OnPropertyChanged("Rahgiri");
                }
            }
        }
        /// <summary>
        /// TDateTimeString is derived from this field, so it is notified here too.
        /// </summary>
        private DateTime _TDateTime;
        public DateTime TDateTime
        {
            get
            {
                return _TDateTime;
            }
            set
            {
                if (_TDateTime != value)
                {
                    _TDateTime = value;
                    OnPropertyChanged("TDateTime");
                    OnPropertyChanged("TDateTimeString");
                }
            }
        }
        /// <summary>
        /// Formats the stored time as a Persian short date and time. Any exception from the
        /// conversion gives an empty string instead.
        /// </summary>
        public string TDateTimeString
        {
            get
            {
                try
                {
                    return DateTimeExtension.ToPersianDateString(_TDateTime, DateTimeExtension.PersianDateType.ShortDateTime);
                }
                catch
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Bardasht wins when it is non-zero. For example, Bardasht 0 with Variz 1500000 gives
        /// 1500000 with no decimals and current-culture group separators.
        /// </summary>
        public string TransactionPrice
        {
            get
            {
                if (Bardasht != 0)
                {
                    return Bardasht.ToString("n0");
                }
                return Variz.ToString("n0");
            }
        }
        /// <summary>
        /// Red for a row with a non-zero Bardasht, green otherwise.
        /// </summary>
        public Xamarin.Forms.Color TransasctionColor
        {
            get
            {
                if (Bardasht != 0)
                {
                    return Xamarin.Forms.Color.Red;
                }
                return Xamarin.Forms.Color.Green;
            }
        }
        /// <summary>
        /// The withdrawal sign is the Unicode minus character, not a hyphen.
        /// </summary>
        public string TransasctionIcon
        {
            get
            {
                if (Bardasht != 0)
                {
                    return "−";
                }
                return "+";
            }
        }
        /// <summary>
        /// One label when Bardasht is non-zero, the other otherwise, using the same test as the
        /// other derived properties.
        /// </summary>
        public string TransasctionmodelText
        {
            get
            {
                if (Bardasht != 0)
                {
                    return "برداشت";
                }
                return "واریز";
            }
        }
        private double _Bardasht;
        public double Bardasht
        {
            get
            {
                return _Bardasht;
            }
            set
            {
                // The comparison is an exact double comparison. Four derived properties depend on
                // this value, so all of them are notified.
                if (_Bardasht != value)
                {
                    _Bardasht = value;
                    OnPropertyChanged("Bardasht");
                    OnPropertyChanged("TransactionPrice");
                    OnPropertyChanged("TransasctionColor");
                    OnPropertyChanged("TransasctionIcon");
                    OnPropertyChanged("TransasctionmodelText");
                }
            }
        }
        private double _Variz;
        public double Variz
        {
            get
            {
                return _Variz;
            }
            set
            {
                if (_Variz != value)
                {
                    // The derived properties read Variz only when Bardasht is zero, but they are
                    // notified anyway so both setting orders refresh the row.
                    _Variz = value;
                    OnPropertyChanged("Variz");
                    OnPropertyChanged("TransactionPrice");
                    OnPropertyChanged("TransasctionColor");
                    OnPropertyChanged("TransasctionIcon");
                    OnPropertyChanged("TransasctionmodelText");
                }
            }
        }
        private string _SanadID;
        public string SanadID
        {
            get
            {
                return _SanadID;
            }
            set
            {
                if (_SanadID != value)
                {
                    _SanadID = value;
                    OnPropertyChanged("SanadID");
                }
            }
        }
        private string _Description;
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    OnPropertyChanged("Description");
                }
            }
        }
        private double _Mandeh;
        public double Mandeh
        {
            get
            {
                return _Mandeh;
            }
            set
            {
                if (_Mandeh != value)
                {
                    // MandehText formats this value, so it is notified along with it.
                    _Mandeh = value;
                    OnPropertyChanged("Mandeh");
                    OnPropertyChanged("MandehText");
                }
            }
        }
        public string MandehText
        {
            get
            {
                return _Mandeh.ToString("n0");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
