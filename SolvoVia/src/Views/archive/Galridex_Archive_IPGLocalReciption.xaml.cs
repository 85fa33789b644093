/*
 * Shows the details of one archived transfer and logs the user out after a period of inactivity.
 * The constructor copies the archive item's values into fields and labels, then starts a one-shot
 * timer whose interval is Config.SessionTimeOut. The timer restarts each time the page appears. If
 * it fires, a login page becomes the navigation root and the stack pops back to it. Every button
 * handler stops the timer first, and the two share buttons hand their work to a new background
 * thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using RestSharp;
using Syncfusion.XForms.PopupLayout;
using Plugin.DeviceInfo;
using System.Timers;
using Newtonsoft.Json;
using Syncfusion.SfBusyIndicator.XForms;
using System.Globalization;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_Archive_IPGLocalReciption : AnimationPage
    {
        CultureInfo englishUSCulture = new CultureInfo("en-US");
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        private string DestinationName;
        private string CardDestination;
        private long Price;
        private string Description;
        private string Date;
        private string RefID;
        private long Karmozd;
        private string BankName;
        private string SourceId;

        public Galridex_Archive_IPGLocalReciption(ArchiveListItem archiveItem)
        {
            InitializeComponent();
            LogoutTimer.Elapsed += new ElapsedEventHandler(LogoutTimer_Elapsed);
            LogoutTimer.Interval = Config.SessionTimeOut;
            // With AutoReset off, each Start gives a single Elapsed event, so the session expires
            // once unless the page appears again.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            this.Appearing += Galridex_Archive_LocalReciption_Appearing;

            this.SourceId = archiveItem.SourceId;
            this.Karmozd = (int)archiveItem.Charge;
            this.Price = (long)archiveItem.Price;
            this.CardDestination= Lbl_Destination.Text=archiveItem.DestinationId;
            // The en-US "n0" format groups thousands with commas and drops decimals, so 1234567
            // shows as "1,234,567".
            Lbl_Price.Text = "" + ((long)archiveItem.Price).ToString("n0", this.englishUSCulture);
            // The price is divided by ten before it is spelled out in Persian words with the تومان
            // suffix, so a price of 125000 is written as twelve thousand five hundred.
            Lbl_PriceFA.Text = DNTPersianUtils.Core.HumanReadableInteger.NumberToText((long)(archiveItem.Price / 10), DNTPersianUtils.Core.Language.Persian) + " تومان ";
            Date = Lbl_Datetime.Text = archiveItem.PersianDate;
            // SanadId is nullable, and reading .Value throws when it has no value, so every
            // archive item passed in must carry one.
            this.RefID =Lbl_Rahgiri.Text = archiveItem.SanadId.Value.ToString(); 
        }
        private void Galridex_Archive_LocalReciption_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }

        void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so the navigation calls are moved to the
            // UI thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Galridex_LoginPage login = new Galridex_LoginPage();
                // Putting the login page before the current root makes it the new root, so
                // PopToRootAsync lands on it.
                Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation go ahead.
            return false;
            
        }

        private void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;
            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;
            // The share work runs off the UI thread so the busy indicator can keep animating.
            Thread th = new Thread(SharePictureReception);
            th.Start();
        }
        private void Btn_GetText_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_GetTextIndicator.IsVisible = true;
            Btn_GetTextIndicator.IsBusy = true;
            Btn_GetText.IsEnabled = false;
            Btn_GetText_LB1.IsVisible = false;
            Btn_GetText_LB2.IsVisible = false;
            Thread th = new Thread(ShareTextReception);
            th.Start();
        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopAsync();
        }
        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }

    }
}
