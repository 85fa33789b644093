/*
 * Keeps the loan the user picked as the destination so a page can bind to it. PropertyChanged is
 * raised under the name CurrentVam.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SolvoVia.ViewModels.Loan
{
    /// <summary>
    /// Holds the chosen loan. The setter notifies only when a different reference is assigned.
    /// </summary>
    public class VamDestinationViewModel : INotifyPropertyChanged
    {
        private VamModel _CurrentVam;
        public VamModel CurrentVam
        {
            get
            {
                return _CurrentVam;
            }
            set
            {
                // VamModel does not overload the operator, so this compares references. Assigning
                // the same loan again, or null over null, raises nothing.
                if (_CurrentVam != value)
                {
                    _CurrentVam = value;
                    OnPropertyChanged("CurrentVam");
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
