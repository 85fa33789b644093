/*
 * Fetches an account's transactions from the web service, either the last TCount rows or the rows
 * between two dates. Each row's Persian date and time strings are converted into a DateTime, and
 * the rows are sorted newest first and published as GardeshModels. Both overloads share the same
 * mapping and replace any earlier result.
 */
using SolvoVia.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace SolvoVia.ViewModels
{
    public class GardeshViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The source list lives for the whole instance. Each call starts it afresh, so a second fetch
        /// on the same instance replaces earlier rows.
        /// </summary>
        private IList<GardeshModel> source;

        public ObservableCollection<GardeshModel> GardeshModels { get; private set; }

        public GardeshViewModel()
        {
            source = new List<GardeshModel>();
        }

        /// <summary>
        /// TCount is passed to the service as the number of recent transactions to return.
        /// </summary>
        public void GetgardeshOfHesab(long HesabID, int HesabType, int TCount)
        {
            GalridexWBS w = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
            var x = w.Account_The_Last_n_Rounds(Settings.Username, Settings.Password, Settings.HashDeviceID, HesabType, HesabID, TCount);
            // Date is split on '/' into year, month and day, and Time on ':' into hour and minute,
            // with seconds and milliseconds set to zero. A malformed string throws, and the
            // exception reaches the caller because nothing here catches it.
            System.Globalization.PersianCalendar p = new System.Globalization.PersianCalendar();
            source = new List<GardeshModel>();
            foreach (var item in x)
            {
                IList<GardeshModel> gm = source;
                gm.Add(new GardeshModel()
                {
                    Bardasht = item.Bardasht,
                    Description = item.Description,
                    HesabID = item.HesabID,
                    ID = item.ID,
                    Mandeh = item.Mandeh,
                    Rahgiri = item.Rahgiri,
                    SanadID = item.SanadID,
                    TDateTime = p.ToDateTime(int.Parse(item.Date.Split('/')[0]), int.Parse(item.Date.Split('/')[1]), int.Parse(item.Date.Split('/')[2]),
                    int.Parse(item.Time.Split(':')[0]), int.Parse(item.Time.Split(':')[1]), 0, 0),
                    Variz = item.Variz
                });
            }
            // Sorts newest first. LINQ's ordering is stable, so rows with the same minute keep the
            // service's order.
            source = source.OrderByDescending(c => c.TDateTime).ToList();
            // A new collection is bound, then announced so the list view swaps to it.
            GardeshModels = new ObservableCollection<GardeshModel>(source);
            OnPropertyChanged("GardeshModels");
        }

        /// <summary>
        /// Same mapping and ordering as the other overload, but the service filters rows by the
        /// given date range.
        /// </summary>
        public void GetgardeshOfHesab(long HesabID, int HesabType, DateTime FromDate, DateTime ToDate)
        {
            GalridexWBS w = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
            var x = w.Account_Turnover_Up_To_Date(Settings.Username, Settings.Password, Settings.HashDeviceID, HesabType, HesabID, FromDate, ToDate);
            source = new List<GardeshModel>();
            System.Globalization.PersianCalendar p = new System.Globalization.PersianCalendar();
            foreach (var item in x)
            {
                IList<GardeshModel> gm = source;
                gm.Add(new GardeshModel()
                {
                    Bardasht = item.Bardasht,
                    Description = item.Description,
                    HesabID = item.HesabID,
                    ID = item.ID,
                    Mandeh = item.Mandeh,
                    Rahgiri = item.Rahgiri,
                    SanadID = item.SanadID,
                    TDateTime = p.ToDateTime(int.Parse(item.Date.Split('/')[0]), int.Parse(item.Date.Split('/')[1]), int.Parse(item.Date.Split('/')[2]),
                    int.Parse(item.Time.Split(':')[0]), int.Parse(item.Time.Split(':')[1]), 0, 0),
                    Variz = item.Variz
                });
            }
            source = source.OrderByDescending(c => c.TDateTime).ToList();
            GardeshModels = new ObservableCollection<GardeshModel>(source);
            OnPropertyChanged("GardeshModels");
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
