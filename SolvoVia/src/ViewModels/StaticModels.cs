using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SolvoVia.Helper;

namespace SolvoVia.ViewModels
{
    /// <summary>
    /// The logged-in customer's accounts, cards, loans and favourites, loaded once from the bank
    /// and shared by the dashboard and the select pages.
    /// </summary>
    public static class StaticModels
    {
        public static List<hesabModel> Hesabsource { get; private set; } = new List<hesabModel>();
        public static List<CardModel> Cardsource { get; private set; } = new List<CardModel>();
        public static List<VamModel> Vamsource { get; private set; } = new List<VamModel>();
        public static ObservableCollection<FavoriteModel> FavoriteSource { get; private set; } = new ObservableCollection<FavoriteModel>();

        /// <summary>
        /// True while Hesabsource holds the accounts BindHesab filled (a new login empties it).
        /// </summary>
        public static bool IsHesabBinded => Hesabsource.Count > 0;

        public static event Action OnGetFavoriteComplete;
        public static event Action<Exception> OnGetFavoriteError;

        /// <summary>
        /// Replaces Hesabsource with the customer's accounts from CustumersAccounts, numbered
        /// 1..n. A failing request throws and leaves the earlier list in place.
        /// </summary>
        public static void BindHesab()
        {
            GalridexWBS w = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
            List<Hesab> hesabs = w.CustumersAccounts(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode);
            int id = 1;
            Hesabsource = hesabs.Select(h => new hesabModel
            {
                ID = id++,
                Count = hesabs.Count,
                hesabID = h.fldHesabID,
                HesabType = h.fldMainGrp,
                Hesabname = h.fldName,
                HesabTypeName = h.fldHesabTypeName,
                Mojodi = h.fldMojoodi,
                bardasht = h.bardasht,
                Berozresani = DateTime.Now
            }).ToList();
        }

        /// <summary>
        /// Fills FavoriteSource from GetFavorit_BankAccount on the calling thread, then raises
        /// OnGetFavoriteComplete; a failure raises OnGetFavoriteError and keeps the earlier list.
        /// </summary>
        public static void GetFavorites()
        {
            try
            {
                GalridexWBS w = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                var x = w.GetFavorit_BankAccount(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode);
                FavoriteSource.Clear();
                foreach (var item in x)
                {
                    FavoriteSource.Add(new FavoriteModel
                    {
                        UidFavoritBankAccount = item.UidFavoritBankAccount,
                        DefinitionAccount = item.DefinitionAccount,
                        Description = item.Description,
                        FavoritAccountTypeCode = item.FavoritAccountTypeCode
                    });
                }
            }
            catch (Exception ex)
            {
                OnGetFavoriteError?.Invoke(ex);
                return;
            }
            OnGetFavoriteComplete?.Invoke();
        }

        /// <summary>
        /// GetFavorites on a thread of its own; the caller hears of the result through the events.
        /// </summary>
        public static void RefreshFavorites()
        {
            new System.Threading.Thread(GetFavorites).Start();
        }
    }
}
