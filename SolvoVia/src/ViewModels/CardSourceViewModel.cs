/*
 * Keeps the card the user picked as the source so a page can bind to it. PropertyChanged is raised
 * under the name CurrentCard.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SolvoVia.ViewModels
{
    /// <summary>
    /// Holds the chosen source card. The setter notifies only when a different reference is
    /// assigned.
    /// </summary>
    public class CardSourceViewModel : INotifyPropertyChanged
    {
        private CardModel _CurrentCard;
        public CardModel CurrentCard
        {
            get
            {
                return _CurrentCard;
            }
            set
            {
                // CardModel does not overload the operator, so this compares references. Assigning
                // the same card again, or null over null, raises nothing.
                if (_CurrentCard != value)
                {
                    _CurrentCard = value;
                    OnPropertyChanged("CurrentCard");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
