using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Essentials;

namespace SolvoVia.ViewModels
{
    /// <summary>
    /// The accounts shown as swipeable cards on the dashboard. Position follows the carousel's
    /// selected card.
    /// </summary>
    public class CarouselHesabViewModel : INotifyPropertyChanged
    {
        public ObservableCollection<hesabModel> hesabModels { get; private set; }
        public int Position { get; set; }

        /// <summary>
        /// Reloads the accounts from the bank into StaticModels.Hesabsource and shows them. A
        /// failing request leaves the shown list as it was.
        /// </summary>
        public void GetHesab()
        {
            try
            {
                StaticModels.BindHesab();
                hesabModels = new ObservableCollection<hesabModel>(StaticModels.Hesabsource);
                OnPropertyChanged("hesabModels");
            }
            catch (Exception)
            {
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The list is loaded on a worker thread; the carousel bound to it is told on the main thread.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            MainThread.BeginInvokeOnMainThread(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)));
        }
    }
}
