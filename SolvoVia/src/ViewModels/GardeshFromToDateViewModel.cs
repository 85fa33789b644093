/*
 * Holds a from/to date range for a transaction query, starting at the last 24 hours. Each setter
 * notifies only when the value really changes.
 */
using SolvoVia.Helper;
using System;
using System.ComponentModel;

namespace SolvoVia.ViewModels
{
    public class GardeshFromToDateViewModel : INotifyPropertyChanged
    {
        private DateTime _FromDate;
        private DateTime _ToDate;
        public DateTime FromDate
        {
            get
            {
                return _FromDate;
            }
            set
            {
                if (_FromDate != value)
                {
                    _FromDate = value;
                    OnPropertyChanged("FromDate");
                }
            }
        }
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
                    OnPropertyChanged("ToDate");
                }
            }
        }
        public GardeshFromToDateViewModel()
        {
            // If the model is created at 10:00, the range runs from 10:00 the day before until
            // 10:00 now.
            FromDate = DateTime.Now.AddDays(-1);
            ToDate = DateTime.Now;
            // These run in the constructor before any listener subscribes, so they have no effect.
            // The setters above have already done the same.
            OnPropertyChanged("ToDate");
            OnPropertyChanged("FromDate");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every caller passes a name, so the CallerMemberName default is never used.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
