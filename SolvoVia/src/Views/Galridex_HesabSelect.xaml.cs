/*
 * Shows a modal list bound to a HesabSelectViewModel and, when an item is picked, stores it in the
 * caller-supplied model's CurrentHesab and closes the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SolvoVia.ViewModels;
using RestSharp;

namespace SolvoVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_HesabSelect : ContentPage
    {
        ViewModels.HesabSelectViewModel Model = new HesabSelectViewModel();
        ViewModels.HesabSourceViewModel SelectedHesab;
        public Galridex_HesabSelect(ViewModels.HesabSourceViewModel gardeshModel)
        {
            InitializeComponent();
            HesabList.BindingContext = Model;
            // The chosen item is written into this object, so the caller reads the result from it
            // after the modal closes.
            SelectedHesab = gardeshModel;
        }

        async private void HesabList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // If the cast or the pop throws, the catch shows an alert.
                SelectedHesab.CurrentHesab = (hesabModel)e.SelectedItem;
                await Navigation.PopModalAsync();
            }
            catch
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }
    }
}
