/*
 * Modal page that lists favorites of one type and, when the user picks one, writes it onto a view
 * model the caller passed in, then closes itself. The caller reads the choice from that shared
 * object.
 */
using System;
using SolvoVia.ViewModels;
using static SolvoVia.UserUtility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_FavoriteSelect : ContentPage
    {
        public FavoriteSelectViewModel Model;
        /// <summary>
        /// Shared with the caller, so setting CurrentFav is how the pick is returned.
        /// </summary>
        HesabDestinationViewModel SelectedFav;

        public Galridex_FavoriteSelect(HesabDestinationViewModel SelectResult , FavoriteType FavType)
        {
            InitializeComponent();
            SelectedFav = SelectResult;
            Model = new FavoriteSelectViewModel(FavType);
            FavList.BindingContext = Model;
        }

        private async void HesabList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // The cast expects list items to be FavoriteModel. If it or the pop fails, an
                // alert is shown and the page stays open.
                SelectedFav.CurrentFav = (FavoriteModel)e.SelectedItem;
                await Navigation.PopModalAsync(true);
            }
            catch (Exception ex)
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

    }
}
