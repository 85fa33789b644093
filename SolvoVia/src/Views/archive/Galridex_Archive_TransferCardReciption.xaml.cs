/*
 * Shows a read-only receipt for one archived card-to-card transfer. The constructor copies an
 * ArchiveListItem's fields into labels and private fields, and picks a bank logo by matching the
 * destination card's first six digits against UserUtility.bankImages. A one-shot logout timer is
 * started in the constructor and again each time the page appears, and it is stopped by every
 * navigation handler. If the timer fires, the login page is placed at the bottom of the navigation
 * stack and the stack is popped down to it.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.DeviceInfo;

using System.Threading;
using System.Globalization;

using Xamarin.Essentials;
using Syncfusion.XForms.PopupLayout;

using System.IO;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using FormsControls.Base;
using System.Timers;
using Syncfusion.ListView.XForms;
using DNTPersianUtils.Core;
using SQLite;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_Archive_TransferCardReciption : AnimationPage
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

        readonly CultureInfo englishUSCulture = new CultureInfo("en-US");
        private System.Timers.Timer LogoutTimer = new System.Timers.Timer();

        public Galridex_Archive_TransferCardReciption(ArchiveListItem archiveItem)
        {
            InitializeComponent();

            //##########################################
            //Create and start Timer for Logout
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            // AutoReset false makes the timer fire once per Start; the Appearing handler restarts
            // it when the page is shown again.
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            this.Appearing += Galridex_Archive_TransferCardReciption_Appearing;

            Lbl_SourceID.Text = archiveItem.SourceId;
            SourceId = archiveItem.SourceId;
            this.Karmozd = (long)archiveItem.Charge;
            this.Price = (long)archiveItem.Price;
            this.Description = Lbl_Description.Text = archiveItem.Description;
            CardDestination = Lbl_Destination.Text = archiveItem.DestinationId;
            this.Lbl_Karmozd.Text = ((int)archiveItem.Charge).ToString("n0", englishUSCulture);
            this.BankName = this.Lbl_BankName.Text = archiveItem.BankName;
            this.DestinationName = this.Lbl_DestinationName.Text = archiveItem.DestinationName;
            this.Lbl_Price.Text = ((long)archiveItem.Price).ToString("n0", englishUSCulture);
            // Price is divided by 10 before being written out in Persian as toman, so 50000
            // becomes 5000; integer division drops any remainder.
            this.Lbl_PriceFA.Text = HumanReadableInteger.NumberToText((long)archiveItem.Price / 10, Language.Persian) + " تومان ";
            this.Date = this.Lbl_Datetime.Text = archiveItem.PersianDate;
            this.RefID = this.Lbl_Rahgiri.Text = archiveItem.SanadId.Value.ToString();

            // The first six digits of the destination card are parsed and compared with each BIN,
            // and the first match is used. For example, "1234561111111111" looks up BIN 123456. If
            // nothing matches, the image is left unset.
            BankImage bankimage = UserUtility.bankImages.Where(x => x.BIN == Convert.ToInt32(archiveItem.DestinationId.Substring(0, 6), englishUSCulture)).FirstOrDefault();
            if (bankimage != null)
            {
                // The logo file name is "b", then the bank code, then ".png", so code 12 gives
                // "b12.png".
                Img_BankImage.Source = "b" + bankimage.BankCode + ".png";

            }

        }


        private void Galridex_Archive_TransferCardReciption_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }

        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a timer thread, so navigation is moved to the main thread. Inserting
            // the login page before the current root and then popping to root leaves the login
            // page as the only page.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                var page = new Galridex_LoginPage();
                Navigation.InsertPageBefore(page, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation go ahead once the timer is stopped.
            return false;
        }


        void Btn_Back_Clicked(object sender, EventArgs e)
        {

            LogoutTimer.Stop();
            // The timer is stopped first so it cannot log out after the page has closed; the pop
            // is not awaited.
            Navigation.PopAsync();
        }
        void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }
    }
}
