/*
 * Shows the result of the payment request whose id is passed in. The constructor loads the
 * transfer log from the web service. On a confirmed transfer it loads the loan details, fills the
 * labels, colours the status frame green and refreshes the matching cached entry in
 * StaticModels.Vamsource; otherwise it hides the detail grid and colours the frame red. A one-shot
 * session timer starts in the constructor and again on each Appearing. When it fires, the login
 * page becomes the navigation root; the Back and Home buttons stop it and root the main page
 * instead.
 */
using SolvoVia.Helper;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;
using Xamarin.Essentials;
using SolvoVia;
using System.Linq;
using SolvoVia.ViewModels;
using SolvoVia.ViewModels.Loan;

namespace SolvoVia.Views.IPG
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_IPLoanConfirm : AnimationPage
    {
        /// <summary>
        /// AutoReset is set to false, so each Start allows one Elapsed; only Start calls in the
        /// constructor and the Appearing handler re-enable it.
        /// </summary>
        private System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        SolvoVia.ViewModels.HesabSourceViewModel HesabSourcemodel;
        Vam LoanDetail;
        CultureInfo englishUSCulture = new CultureInfo("en-US");
        public Galridex_IPLoanConfirm(Guid RequestID)
        {
            InitializeComponent();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            // System.Timers.Timer reads Interval in milliseconds.
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            Appearing += Galridex_IPGHesabConfirm_Appearing;

            GalridexWBS customers = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
            // The web-service calls return their results directly, so the page is not built until
            // they finish.
            var source = customers.GetMobileTransferLog(SolvoVia.Helper.Settings.Username, SolvoVia.Helper.Settings.Password, SolvoVia.Helper.Settings.HashDeviceID, RequestID.ToString());
            if (source.BankDbconfirm==true )
            {
                gride_Reception.IsVisible = true;
                // The loan id arrives as text in DestinationId; the parsed value is used both for
                // the detail query and for the cache lookup below.
                var VamID = long.Parse(source.DestinationId);
                LoanDetail = customers.LoanDetails(SolvoVia.Helper.Settings.Username, SolvoVia.Helper.Settings.Password, SolvoVia.Helper.Settings.HashDeviceID, VamID, SolvoVia.Helper.Settings.CustomerCode);

                Frm_Status.BackgroundColor = Color.Green;

                TXT_StatusCaption.Text = "انتقال موفق";
                LA_Name.Text = LoanDetail.fldName;
                LA_TotalPrice.Text = LoanDetail.fldVamTotalPrice.ToString();
                LA_GhestCount.Text = LoanDetail.fldPaidGhestNO.ToString();
                LA_Mandeh.Text = LoanDetail.fldRemaint.ToString();
                LA_MablaghMoavagh.Text = LoanDetail.fldDelayedPrice.ToString();
                LA_Moavagh.Text = LoanDetail.fldDelayedGhest.ToString();
                Lbl_Rahgiri.Text = source.IpgRefid;
                Lbl_SanadID.Text =source.SanadId.Value.ToString();

                //Update Loan
                VamDestinationViewModel Model = new VamDestinationViewModel();
                // FirstOrDefault yields null when no cached loan has this VamID.
                Model.CurrentVam = ViewModels.StaticModels.Vamsource.Where(x=>x.VamID== VamID).FirstOrDefault();
                // A loan paid for someone else (Galridex_InstallmentPaymentForOthersMain) is not cached.
                if (Model.CurrentVam == null) return;
                // The cached object is changed in place, so anything else reading
                // StaticModels.Vamsource sees these values; Model itself is then dropped.
                Model.CurrentVam.Berozresani = DateTime.Now;
                Model.CurrentVam.GhestCount = LoanDetail.fldGhestNO;
                Model.CurrentVam.MablaghMoavagh = LoanDetail.fldDelayedPrice;
                Model.CurrentVam.Mandeh = LoanDetail.fldRemaint;
                Model.CurrentVam.Moavagh = (int)LoanDetail.fldDelayedGhest;
                // For example, 24 installments with 10 paid leaves 14.
                Model.CurrentVam.RemaindGhestCount = LoanDetail.fldGhestNO - LoanDetail.fldPaidGhestNO;
            }
            else
            {
                // On this path LoanDetail stays null and the detail labels keep their defaults.
                gride_Reception.IsVisible = false;
                Frm_Status.BackgroundColor = Color.Red;
                TXT_StatusCaption.Text = "انتقال ناموفق";

            }
        }
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets normal back navigation go ahead, with the timer already
            // stopped.
            return false;
        }

        #region Events

        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised off the UI thread, so navigation is moved onto the main thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();

                Galridex_LoginPage page = new Galridex_LoginPage();
                // Inserting before the current root and then popping to root leaves the new page
                // as the only page on the stack.
                Navigation.InsertPageBefore(page, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });

        }



        /// <summary>
        /// Runs each time the page reappears, e.g. after coming back from another page.
        /// </summary>
        private void Galridex_IPGHesabConfirm_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }


        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Galridex_MainPage page1 = new Galridex_MainPage();
            // Uses the same root replacement as the logout path, but with the main page.
            Navigation.InsertPageBefore(page1, Navigation.NavigationStack[0]);
            Navigation.PopToRootAsync();
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Galridex_MainPage page = new Galridex_MainPage();
            Navigation.InsertPageBefore(page, Navigation.NavigationStack[0]);
            Navigation.PopToRootAsync();
        }
        private void Btn_Getpic_Clicked(object sender, EventArgs e)
        {


        }
        private void Btn_GetText_Clicked(object sender, EventArgs e)
        {

        }

        #endregion



    }


}
