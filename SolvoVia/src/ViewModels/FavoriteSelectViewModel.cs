/*
 * Builds a picker list of one favourite type: it asks StaticModels to load favourites, then copies
 * the shared entries whose type code matches FavType.
 */
using SolvoVia.Helper;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace SolvoVia.ViewModels
{
    public class FavoriteSelectViewModel : INotifyPropertyChanged
    {
        public ObservableCollection<FavoriteModel> FavoriteModels { get; private set; }
        public FavoriteSelectViewModel(UserUtility.FavoriteType FavType)
        {
            StaticModels.GetFavorites();
            FavoriteModels = new ObservableCollection<FavoriteModel>(StaticModels.FavoriteSource.Where(c => 
            c.FavoritAccountTypeCode == UserUtility.FavoriteTypes[FavType]));
            // Raised inside the constructor, before any listener can subscribe, so it reaches no
            // one.
            OnPropertyChanged("FavoriteModels");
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
