/*
 * Holds the account chosen as the transfer source, notifying bindings when a different instance is
 * assigned.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SolvoVia.ViewModels
{
    public class HesabSourceViewModel : INotifyPropertyChanged
    {
        private hesabModel _CurrentHesab;
        public hesabModel CurrentHesab
        {
            get
            {
                return _CurrentHesab;
            }
            set
            {
                if (_CurrentHesab != value)
                {
                    _CurrentHesab = value;
                    OnPropertyChanged("CurrentHesab");
                }
            }
        }

        public HesabSourceViewModel()
        {
            // Raised in the constructor before any listener subscribes, so it reaches no one.
            OnPropertyChanged("CurrentHesab");
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
