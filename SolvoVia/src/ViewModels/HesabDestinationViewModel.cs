/*
 * Holds the favourite chosen as the transfer destination, notifying bindings when a different
 * instance is assigned.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SolvoVia.ViewModels
{
    public class HesabDestinationViewModel : INotifyPropertyChanged
    {
        private FavoriteModel _CurrentFav;
        public FavoriteModel CurrentFav
        {
            get
            {
                return _CurrentFav;
            }
            set
            {
                if (_CurrentFav != value)
                {
                    _CurrentFav = value;
                    OnPropertyChanged("CurrentFav");
                }
            }
        }

        public HesabDestinationViewModel()
        {
            // Raised in the constructor before any listener subscribes, so it reaches no one.
            OnPropertyChanged("CurrentFav");
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
