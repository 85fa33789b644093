/*
 * Shows the receipt for an archived bill payment by copying the fields of an ArchiveListItem into
 * labels and private fields in the constructor. It also runs a one-shot session timer, started in
 * the constructor and again each time the page appears. When the timer fires, the navigation stack
 * is reset to a login page. The back button, Back and Home stop the timer before leaving, so it
 * cannot fire later.
 */
using System;
using System.IO;
using SolvoVia.ViewModels;
using FormsControls.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using NodaTime;
using NodaTime.Text;
using RestSharp;
using DNTPersianUtils.Core;
using Xamarin.Forms.Internals;
using System.Globalization;
using System.Threading;
using Xamarin.Essentials;

namespace SolvoVia.Views.archive
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)] 
    public partial class Galridex_Archive_BillReciption:AnimationPage 
	{
        private string DestinationName;
        private string _BillID;
        private long Price;
        private string _BillName;
        private string Date;
        private string RefID;
        private long Karmozd;
        private string BankName;
        private string SourceId;
        CultureInfo englishUSCulture = new CultureInfo("en-US");
        /// <summary>
        /// AutoReset is false, so each Start arms a single Elapsed after Config.SessionTimeOut
        /// milliseconds.
        /// </summary>
        private System.Timers.Timer LogoutTimer = new System.Timers.Timer();

        public Galridex_Archive_BillReciption(ArchiveListItem archiveItem)
        {
            InitializeComponent();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            this.Appearing += Galridex_Archive_LocalReciption_Appearing;
            Lbl_SourceID.Text = archiveItem.SourceId;
            SourceId = archiveItem.SourceId;
            Karmozd = (int)archiveItem.Charge;
            Price = (long)archiveItem.Price;
            _BillName = Lbl_BillName.Text = archiveItem.Description;
            _BillID = Lbl_BillID.Text = archiveItem.DestinationId;
            // The amount is shown with en-US grouping, so 125000 becomes "125,000".
            Lbl_Price.Text = ((long)archiveItem.Price).ToString("n0", englishUSCulture);
            // Integer division by 10 turns the amount into tomans before it is spelled out in
            // Persian words. For example, 125005 becomes 12500, and any remainder is dropped.
            Lbl_Price_FA.Text =
                (HumanReadableInteger.NumberToText(((long)archiveItem.Price) / 10, Language.Persian)) + " تومان ";
            Date = Lbl_Datetime.Text = archiveItem.PersianDate;
            RefID = Lbl_refID.Text = ((long)archiveItem.SanadId).ToString();
        }

        private void Galridex_Archive_LocalReciption_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }

        private void LogoutTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread, so navigation is marshalled to the UI thread.
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Galridex_LoginPage galridex_LoginPage = new Galridex_LoginPage();
                // Inserting the login page below the current root makes it the new root, so
                // PopToRootAsync leaves only that page.
                Navigation.InsertPageBefore(galridex_LoginPage, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false keeps the default back navigation after the timer is stopped.
            return false;
        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            this.Navigation.PopAsync();
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            this.Navigation.PopToRootAsync();
        }
    }
}
