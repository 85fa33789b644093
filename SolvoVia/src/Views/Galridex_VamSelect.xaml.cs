/*
 * Shows a loan list bound to VamSelectViewModel as a modal page, writes the tapped loan into the
 * caller's VamDestinationViewModel and then closes the page. The caller keeps that same model
 * reference, so it sees the choice after the pop.
 */
using SolvoVia.ViewModels;
using SolvoVia.ViewModels.Loan;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_VamSelect : ContentPage
    {
        /// <summary>
        /// Caller's model; this page only sets its CurrentVam.
        /// </summary>
        VamDestinationViewModel SelectedVam;
        public Galridex_VamSelect(VamDestinationViewModel gardeshModel)
        {
            InitializeComponent();
            var VamSelectVM = new VamSelectViewModel();
            VamList.BindingContext = VamSelectVM;

            this.SelectedVam = gardeshModel;
        }

        public Galridex_VamSelect(VamDestinationViewModel gardeshModel , int type)
        {
            InitializeComponent();
            var VamSelectVM = new VamSelectViewModel(type);
            VamList.BindingContext = VamSelectVM;

            this.SelectedVam = gardeshModel;
        }

        private async void HesabList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Set before popping so the value is there when the caller resumes.
                this.SelectedVam.CurrentVam = (VamModel)e.SelectedItem;

                await Navigation.PopModalAsync();
            }
            catch
            {
                // Any exception, including one from the pop, lands here, and the page stays open
                // for another try.
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

            }


        }
    }
}
