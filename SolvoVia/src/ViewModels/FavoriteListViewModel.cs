/*
 * Splits the customer's favourite accounts into three collections, for cards, accounts and sheba
 * numbers, by matching each type code through UserUtility.FavoriteTypes. GetFavorites calls the
 * web service itself, refills the shared StaticModels.FavoriteSource and rebuilds the three
 * collections without raising notifications. The other path is the
 * StaticModels_OnGetFavoriteComplete handler, which rebuilds the collections, notifies bindings
 * and raises OnGetFavoriteListComplete.
 */
using SolvoVia.Helper;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace SolvoVia.ViewModels
{
    public class FavoriteListViewModel : INotifyPropertyChanged
    {
        public static bool AddRecord = false;
        public ObservableCollection<FavoriteModel> CardFavoriteModels { get; private set; }
        public ObservableCollection<FavoriteModel> HesabFavoriteModels { get; private set; }
        public ObservableCollection<FavoriteModel> ShebaFavoriteModels { get; private set; }
        public event GetFavoriteListCompleteDelegate OnGetFavoriteListComplete;
        public delegate void GetFavoriteListCompleteDelegate();

        public event GetFavoriteListErrorDelegate OnGetFavoriteListError;
        public delegate void GetFavoriteListErrorDelegate(Exception ex);

        public FavoriteListViewModel()
        {
            // Static events keep a reference to this instance. Each new instance adds another pair
            // of handlers that run on every later completion or error.
            StaticModels.OnGetFavoriteComplete += StaticModels_OnGetFavoriteComplete;
            StaticModels.OnGetFavoriteError += StaticModels_OnGetFavoriteError;
        }

        /// <summary>
        /// The three collections are replaced here without any PropertyChanged, so bindings already
        /// attached keep showing the old collections until a later notification.
        /// </summary>
        public void GetFavorites()
        {
            GalridexWBS w = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
            var x = w.GetFavorit_BankAccount(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode);
            // Clearing first stops a second call from adding the favourites twice to the shared
            // list.
            StaticModels.FavoriteSource.Clear();
            foreach (var item in x)
            {
                StaticModels.FavoriteSource.Add(new FavoriteModel
                {
                    UidFavoritBankAccount = item.UidFavoritBankAccount,
                    DefinitionAccount = item.DefinitionAccount,
                    Description = item.Description,
                    FavoritAccountTypeCode = item.FavoritAccountTypeCode
                });
            }
            // Each favourite whose type code matches none of the three mapped codes appears in no
            // collection.
            CardFavoriteModels = new ObservableCollection<FavoriteModel>(
                StaticModels.FavoriteSource.Where(c => c.FavoritAccountTypeCode == UserUtility.FavoriteTypes[UserUtility.FavoriteType.Card]));
            HesabFavoriteModels = new ObservableCollection<FavoriteModel>(
                StaticModels.FavoriteSource.Where(c => c.FavoritAccountTypeCode == UserUtility.FavoriteTypes[UserUtility.FavoriteType.Hesab]));
            ShebaFavoriteModels = new ObservableCollection<FavoriteModel>(
                StaticModels.FavoriteSource.Where(c => c.FavoritAccountTypeCode == UserUtility.FavoriteTypes[UserUtility.FavoriteType.Sheba]));
        }

        /// <summary>
        /// These notifications re-announce whatever collections exist when RefreshFavorites
        /// returns. The rebuild itself happens in StaticModels_OnGetFavoriteComplete.
        /// </summary>
        public void RefreshFavorite()
        {
            StaticModels.RefreshFavorites();
            OnPropertyChanged("CardFavoriteModels");
            OnPropertyChanged("HesabFavoriteModels");
            OnPropertyChanged("ShebaFavoriteModels");
        }

        /// <summary>
        /// Passes the shared list's error on to this view model's listeners unchanged.
        /// </summary>
        private void StaticModels_OnGetFavoriteError(Exception ex)
        {
            if (OnGetFavoriteListError != null)
                OnGetFavoriteListError(ex);
        }

        /// <summary>
        /// Rebuilds all three collections from the shared list before notifying, so bindings and
        /// the complete event see the new data.
        /// </summary>
        private void StaticModels_OnGetFavoriteComplete()
        {
            CardFavoriteModels = new ObservableCollection<FavoriteModel>(
                StaticModels.FavoriteSource.Where(c => c.FavoritAccountTypeCode == UserUtility.FavoriteTypes[UserUtility.FavoriteType.Card]));
            HesabFavoriteModels = new ObservableCollection<FavoriteModel>(
                StaticModels.FavoriteSource.Where(c => c.FavoritAccountTypeCode == UserUtility.FavoriteTypes[UserUtility.FavoriteType.Hesab]));
            ShebaFavoriteModels = new ObservableCollection<FavoriteModel>(
                StaticModels.FavoriteSource.Where(c => c.FavoritAccountTypeCode == UserUtility.FavoriteTypes[UserUtility.FavoriteType.Sheba]));
            OnPropertyChanged("CardFavoriteModels");
            OnPropertyChanged("HesabFavoriteModels");
            OnPropertyChanged("ShebaFavoriteModels");
            if (OnGetFavoriteListComplete != null)
                OnGetFavoriteListComplete();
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
