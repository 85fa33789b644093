/*
 * Shows the card at the given index in StaticModels.Cardsource, lets the user pick a block reason
 * and submit it, and enforces a session timeout. A one-shot timer fires after
 * Config.SessionTimeOut. It is started in the constructor and on every Appearing, stopped before
 * any navigation or submit, and restarted when the reason changes. When it fires, a login page
 * becomes the only page on the navigation stack. Submit checks that a reason is selected before
 * handing off to OnDeficiencyReportingPageClickedAsync.
 */
using SolvoVia.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;

using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Essentials;

namespace SolvoVia.Views.Card.ActiveDeactive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_CardActiveDeactive : FormsControls.Base.AnimationPage
    {
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        CardDeactiveModel _CardDeactiveModel = new CardDeactiveModel();
        CardSourceViewModel CardSourcemodel = new CardSourceViewModel();
        CardBlockReasonType CurrentReasonType = new CardBlockReasonType();
        public Galridex_CardActiveDeactive(int selectedCard)
        {
            InitializeComponent();

            LogoutTimer.Elapsed += new System.Timers.ElapsedEventHandler(LogoutTimer_Elapsed);
            LogoutTimer.Interval = Config.SessionTimeOut;
            // With AutoReset off, each Start yields at most one Elapsed.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            this.Appearing += Galridex_CardActiveDeactive_Appearing;

            Cmb_Reason.BindingContext = _CardDeactiveModel;

            // selectedCard must be a valid index into StaticModels.Cardsource, or the lookup
            // throws.
            if (CardSourcemodel.CurrentCard == null)
            {
                CardSourcemodel.CurrentCard = StaticModels.Cardsource[selectedCard];
            }

            CurentCardView.BindingContext = CardSourcemodel;
            LA_Message.Text = Config.DeactiveCardMessage;

        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();

            // Returning false keeps the default back navigation. The timer is stopped so it cannot
            // fire after leaving, and Appearing restarts it if the page returns.
            return false;
        }

        private void Galridex_CardActiveDeactive_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }
        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {


            // Elapsed is raised off the UI thread, so the navigation calls are marshalled to the
            // main thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();

                var opage = new Galridex_LoginPage();
                // The login page goes beneath the current root, so PopToRootAsync ends on it.
                Navigation.InsertPageBefore(opage, Navigation.NavigationStack[0]);

                await Navigation.PopToRootAsync();

            });
        }
        async void Btn_Hesab_Clicked(System.Object sender, System.EventArgs e)
        {
            LogoutTimer.Stop();

            try
            {
                // Disabling the button blocks a second tap from pushing a second modal.
                Btn_Hesab.IsEnabled = false;
                // The selector receives the same CardSourcemodel instance that CurentCardView is
                // bound to.
                await Navigation.PushModalAsync(new Galridex_CardSelect(CardSourcemodel), true);
                Btn_Hesab.IsEnabled = true;
            }
            catch
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                Btn_Hesab.IsEnabled = true;
            }

        }

    
        void Btn_Submit_Clicked(System.Object sender, System.EventArgs e)
        {
            LogoutTimer.Stop();

            // The button stays disabled with the spinner showing until the token request restores
            // it on every outcome.
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;


            //VALIDATION
            if (Cmb_Reason.SelectedItem == null)
            {
                // Undoes the busy state set above so the user can pick a reason and retry.
                DisplayAlert("خطا", "لطفا دلیل مسدودسازی را انتخاب فرمایید", "بستن");
                Btn_Submit.IsEnabled = true;
                Btn_SubmitLabel.IsVisible = true;
                Btn_SubmitIndicator.IsVisible = false;
                Btn_SubmitIndicator.IsBusy = false;
                return;
            }
            OnDeficiencyReportingPageClickedAsync(sender, e);
        }

        void Btn_Back_Clicked(System.Object sender, System.EventArgs e)
        {
            LogoutTimer.Stop();

            Navigation.PopAsync();
        }
        void Btn_Home_Clicked(System.Object sender, System.EventArgs e)
        {
            LogoutTimer.Stop();

            Navigation.PopToRootAsync();
        }

        void Cmb_Reason_SelectionChanged(System.Object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            LogoutTimer.Stop();
            // Stop then Start restarts the full timeout interval.
            LogoutTimer.Start();
            // The cast throws InvalidCastException if the combo supplies anything other than a
            // CardBlockReasonType.
            CurrentReasonType = (CardBlockReasonType)e.Value;
        }



    }
}
