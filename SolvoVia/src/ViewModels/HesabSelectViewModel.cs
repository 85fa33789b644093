/*
 * Copies StaticModels.Hesabsource into a new collection at construction. Later changes to the
 * shared list do not show in this copy.
 */
using SolvoVia.Helper;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SolvoVia.ViewModels
{
    public class HesabSelectViewModel : INotifyPropertyChanged
    {
        public ObservableCollection<hesabModel> HesabModels { get; private set; }

        public HesabSelectViewModel()
        {
            HesabModels = new ObservableCollection<hesabModel>(StaticModels.Hesabsource);
            // No listener can be attached yet inside the constructor, so this notification is not
            // received.
            OnPropertyChanged("HesabModels");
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
