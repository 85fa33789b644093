using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Essentials;
using System.Linq;
using SolvoVia.Helper;

namespace SolvoVia.ViewModels
{
    /// <summary>
    /// The cards shown as swipeable cards on the dashboard. Position follows the carousel's
    /// selected card.
    /// </summary>
    public class CarouselCardViewModel : INotifyPropertyChanged
    {
        public ObservableCollection<CardModel> CardModels { get; private set; }
        public int Position { get; set; }

        /// <summary>
        /// Replaces StaticModels.Cardsource with the customer's cards from CustomerCardList,
        /// numbered 1..n, and shows them. A failing request leaves both lists as they were.
        /// </summary>
        public void GetCards()
        {
            try
            {
                GalridexWBS w = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                List<CustomerCard> cards = w.CustomerCardList(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode);
                int id = 1;
                List<CardModel> t = cards.Select(c => new CardModel
                {
                    ID = id++,
                    Count = cards.Count,
                    CardNumber = c.CardNumber,
                    HesabID = c.HesabID,
                    HesabType = c.HesabType,
                    HesabTypeName = c.fldHesabTypeName,
                    CardStatusText = c.CardStatus == 1 ? "" : c.CardStatusName + " (" + c.BlockReason + ")",
                    Mojodi = c.mojodi,
                    Berozresani = DateTime.Now
                }).ToList();
                StaticModels.Cardsource.Clear();
                StaticModels.Cardsource.AddRange(t);
                CardModels = new ObservableCollection<CardModel>(t);
                OnPropertyChanged("CardModels");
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
