/*
 * Holds the filters of an archive search screen (a date range, a price range and a fixed list of
 * selectable types) and raises PropertyChanged when a property is given a different value, so a
 * bound view can refresh. Each property pairs a backing field with a setter that compares before
 * storing. All notifications go through the one OnPropertyChanged helper. The constructor seeds
 * the defaults and fills the type list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SolvoVia.Views.archive
{
    /// <summary>
    /// One selectable entry: a display title paired with an identifier kept as a string.
    /// </summary>
    public class ArchiveType
    {
        public string Title { get; set; }
        public string ID { get; set; }

    }
    public class ArchiveSearchViewModel : INotifyPropertyChanged
    {
        DateTime _FromDate;
        public DateTime FromDate
        {
            get
            {
                return _FromDate;
            }
            set
            {
                // DateTime inequality compares ticks only, so assigning the same instant with a
                // different Kind stores nothing and raises no event.
                if (_FromDate != value)
                {
                    _FromDate = value;


                    OnPropertyChanged(nameof(FromDate));
                }
            }
        }
        DateTime _ToDate;
        public DateTime ToDate
        {
            get
            {
                return _ToDate;
            }
            set
            {
                if (_ToDate != value)
                {
                    _ToDate = value;


                    OnPropertyChanged(nameof(ToDate));
                }
            }
        }
        /// <summary>
        /// Prices are whole numbers held as long, and each bound is set independently of the other.
        /// </summary>
        long _FromPrice;
        public long FromPrice
        {
            get
            {
                return _FromPrice;
            }
            set
            {
                if (_FromPrice != value)
                {
                    _FromPrice = value;


                    OnPropertyChanged(nameof(FromPrice));
                }
            }
        }
        long _ToPrice;
        public long ToPrice
        {
            get
            {
                return _ToPrice;
            }
            set
            {
                if (_ToPrice != value)
                {
                    _ToPrice = value;


                    OnPropertyChanged(nameof(ToPrice));
                }
            }
        }
        List<ArchiveType> _ListArchiveType = new List<ArchiveType>();
        public List<ArchiveType> ListArchiveType
        {
            get
            {
                return _ListArchiveType;
            }
            set
            {
                // The comparison is by reference, so only assigning a different list instance
                // notifies; adding to or removing from the current list changes its contents
                // without any event.
                if (_ListArchiveType != value)
                {
                    _ListArchiveType = value;


                    OnPropertyChanged(nameof(ListArchiveType));
                }
            }
        }


        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The explicit nameof arguments passed by every caller here take the place of the
        /// CallerMemberName default, and the null-conditional invoke does nothing when there are no
        /// subscribers.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public ArchiveSearchViewModel()
        {
            // The clock is read once for each bound, so the span is one day plus the few ticks
            // between the two reads.
            FromDate = DateTime.Now.AddDays(-1);
            ToDate = DateTime.Now;
            // Both price bounds start equal, at 100000.
            FromPrice = 100000;
            ToPrice = 100000;
            // Entries are appended in display order, the first ahead of the eight specific types;
            // the last ID's lowercase letters are kept exactly as written.
            ListArchiveType.Add(new ArchiveType { ID = Guid.Empty.ToString(), Title = "همه موارد" });
            ListArchiveType.Add(new ArchiveType { ID = "645C8FCF-818B-498F-82B9-E6035F9EAC10", Title = "پرداخت قسط از درگاه بانکی" });
            ListArchiveType.Add(new ArchiveType { ID = "9052E744-471E-4CC4-8D77-8AB1C678F16B", Title = "واریز به حساب از درگاه بانکی" });
            ListArchiveType.Add(new ArchiveType { ID = "41F0A68E-6457-4C18-A1F5-F1FEEF67645F", Title = "انتقال وجه داخلی" });
            ListArchiveType.Add(new ArchiveType { ID = "F211A3E7-7DB7-4420-8330-CA6128BD8EF8", Title = "کارت به کارت" });
            ListArchiveType.Add(new ArchiveType { ID = "D93DFB91-9498-43EB-876C-7A5BF8024AFA", Title = "انتفال از حساب به کارت" });
            ListArchiveType.Add(new ArchiveType { ID = "63ADCA16-8F74-4C11-8461-B049282F2538", Title = "حواله پایا و ساتنا" });
            ListArchiveType.Add(new ArchiveType { ID = "E9B8084F-E590-4F34-8F43-7EBE0885CF3F", Title = "پرداخت قسط" });
            ListArchiveType.Add(new ArchiveType { ID = "f7f8c8bb-eb4d-4463-96fa-6c38ae214c25", Title = "پرداخت قبض" });
            // Raises a change event for each of the five properties once more, after all defaults
            // are in place.
            OnPropertyChanged(nameof(ToDate));
            OnPropertyChanged(nameof(FromDate));
            OnPropertyChanged(nameof(FromPrice));
            OnPropertyChanged(nameof(ToPrice));
            OnPropertyChanged(nameof(ListArchiveType));
        }

    }
}
