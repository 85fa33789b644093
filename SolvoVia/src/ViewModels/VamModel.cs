using System;
using System.ComponentModel;

namespace SolvoVia.ViewModels
{
    /// <summary>
    /// One of the customer's loans as CarouselVamViewModel builds it from CustomerLoanList
    /// (StaticModels.Vamsource). Amounts are rials. A payment writes the new figures and a segment
    /// change renumbers ID and Count, and the bound texts follow.
    /// </summary>
    public class VamModel : INotifyPropertyChanged
    {
        private int _ID;
        public int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                OnPropertyChanged("ID");
            }
        }

        private int _Count;
        public int Count
        {
            get { return _Count; }
            set
            {
                _Count = value;
                OnPropertyChanged("Count");
            }
        }
        public long VamID { get; set; }
        public int VamType { get; set; }
        public string Name { get; set; }
        public long TotalPrice { get; set; }

        private int _GhestCount;
        public int GhestCount
        {
            get { return _GhestCount; }
            set
            {
                _GhestCount = value;
                OnPropertyChanged("GhestCount");
            }
        }
        public int PaintGhestCount { get; set; }

        private int _RemaindGhestCount;
        public int RemaindGhestCount
        {
            get { return _RemaindGhestCount; }
            set
            {
                _RemaindGhestCount = value;
                OnPropertyChanged("RemaindGhestCount");
            }
        }

        private double _Mandeh;
        public double Mandeh
        {
            get { return _Mandeh; }
            set
            {
                _Mandeh = value;
                OnPropertyChanged("Mandeh");
                OnPropertyChanged("MandehText");
            }
        }

        private double _MablaghMoavagh;
        public double MablaghMoavagh
        {
            get { return _MablaghMoavagh; }
            set
            {
                _MablaghMoavagh = value;
                OnPropertyChanged("MablaghMoavagh");
                OnPropertyChanged("MablaghMoavaghText");
            }
        }

        private int _Moavagh;
        public int Moavagh
        {
            get { return _Moavagh; }
            set
            {
                _Moavagh = value;
                OnPropertyChanged("Moavagh");
            }
        }
        public DateTime Berozresani { get; set; }
        /// <summary>
        /// The card colour of the loan's type from the local card settings, as text ("#4DACD1");
        /// the loan card binds it as its background.
        /// </summary>
        public string CardColor { get; set; }

        public string TotalPriceText { get { return TotalPrice.ToString("n0") + " ریال"; } }
        public string MandehText { get { return Mandeh.ToString("n0") + " ریال"; } }
        public string MablaghMoavaghText { get { return MablaghMoavagh.ToString("n0") + " ریال"; } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
