/*
 * Shows a read-only receipt for one archived transaction and enforces a session timeout while it
 * is open. The constructor copies the archive item into labels and fields, then starts a one-shot
 * timer. If the timer fires, the app returns to a fresh login page. Every way of leaving the page
 * stops the timer first, so it cannot fire after the page is gone.
 */
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using System;
using System.Timers;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.PopupLayout;
using System.Linq;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_Archive_LocalReciption : FormsControls.Base.AnimationPage
    {
        string DestinationName;
        string CardDestination;
        long Price;
        string Description;
        string Date;
        string RefID;
        long Karmozd;
        string BankName;
        string SourceId;
        CultureInfo englishUSCulture = new CultureInfo("en-US");
        private System.Timers.Timer LogoutTimer = new System.Timers.Timer();

        public Galridex_Archive_LocalReciption(ArchiveListItem archiveItem)
        {
            InitializeComponent();

            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            // One-shot: the timer fires once per Start instead of repeating.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            this.Appearing += Galridex_Archive_LocalReciption_Appearing;

            Lbl_SourceID.Text = archiveItem.SourceId;
            SourceId = archiveItem.SourceId;
            Karmozd = (int)archiveItem.Charge;
            Price = (long)archiveItem.Price;
            Description = Lbl_Description.Text = archiveItem.Description;
            CardDestination = Lbl_Destination.Text = archiveItem.DestinationId;
            DestinationName = Lbl_DestinationName.Text = archiveItem.DestinationName;
            // "n0" with en-US groups digits by commas and drops decimals, e.g. 1250000 becomes
            // "1,250,000".
            Lbl_Price.Text = ((long)archiveItem.Price).ToString("n0", englishUSCulture);
            // Divides by 10 before spelling the amount in Persian words with "تومان"; integer
            // division truncates, e.g. 125005 gives 12500.
            Lbl_PriceFA.Text = (((long)archiveItem.Price) / 10).NumberToText(Language.Persian) + " تومان ";
            Date = Lbl_Datetime.Text = archiveItem.PersianDate;
            RefID = Lbl_Rahgiri.Text = ((long)archiveItem.SanadId).ToString();
        }

        private void Galridex_Archive_LocalReciption_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }
        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so navigation is marshalled to the UI thread.
            MainThread.BeginInvokeOnMainThread(async () =>
           {
               LogoutTimer.Stop();
               Galridex_LoginPage loginPage = new Galridex_LoginPage();
               // Inserting before index 0 makes the login page the new root, so PopToRootAsync
               // discards every other page and lands on it.
               this.Navigation.InsertPageBefore(loginPage, this.Navigation.NavigationStack[0]);
               await this.Navigation.PopToRootAsync();
           });
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation proceed.
            return false;
        }

        void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            this.Navigation.PopAsync();
        }

        void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            this.Navigation.PopToRootAsync();
        }
    }
}
