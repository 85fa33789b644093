/*
 * Shows a modal list of cards and, when one is picked, writes it into the card-source object
 * handed in by the opener and then closes itself. The choice goes back only through that shared
 * object.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SolvoVia.Views;
using SolvoVia.ViewModels;
using FormsControls.Base;
using Xamarin.Forms.Platform;

namespace SolvoVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_CardSelect : ContentPage
    {

        /// <summary>
        /// The card list is bound to this model, so its items come from here.
        /// </summary>
        CardSelectViewModel Model = new CardSelectViewModel();
        CardSourceViewModel SelectedCard;
        public Galridex_CardSelect(CardSourceViewModel gardeshModel)
        {
            InitializeComponent();
            CardList.BindingContext = Model;
            SelectedCard = gardeshModel;
        }

        private async void HesabList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // If an item is not a CardModel, the cast throws and the alert below is shown
                // instead of closing.
                SelectedCard.CurrentCard = (CardModel)e.SelectedItem;
                await Navigation.PopModalAsync();
              
            }
            catch
            {
                // This catches failures from either the cast or the modal pop.
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }
    }
}
