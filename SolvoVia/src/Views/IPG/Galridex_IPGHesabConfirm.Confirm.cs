// The constructor App.OnAppLinkRequestReceived and Galridex_MainPage(Guid) call, missing from this page's
// piece: like Galridex_IPLoanConfirm, for a gateway deposit to an account (IPGPaymentType 9052E744).
using System;
using System.Linq;
using System.Timers;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SolvoVia.Views.IPG
{
    public partial class Galridex_IPGHesabConfirm
    {
        /// <summary>
        /// Shows the outcome of a gateway deposit once the user returns with its request ID. The
        /// constructor fetches the transfer log for that ID synchronously; when the bank has
        /// confirmed it, the receipt grid shows the account, amount, gateway reference and document
        /// number with a freshly read balance, which is also written into the cached account.
        /// Otherwise a red failure banner is shown without the grid. Home and back both rebuild the
        /// stack on a new main page, and a one-shot LogoutTimer sends the user to the login page.
        /// </summary>
        private System.Timers.Timer LogoutTimer = new System.Timers.Timer();

        public Galridex_IPGHesabConfirm(Guid RequestID)
        {
            InitializeComponent();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            Appearing += (sender, e) => LogoutTimer.Start();

            GalridexWBS customers = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
            var source = customers.GetMobileTransferLog(Settings.Username, Settings.Password, Settings.HashDeviceID, RequestID.ToString());
            // Comparing with true treats a null BankDbconfirm as not confirmed.
            if (source.BankDbconfirm == true)
            {
                gride_Reception.IsVisible = true;
                // The deposit's account is the destination; its type was sent as the source type.
                var HesabID = long.Parse(source.DestinationId);
                // A null SourceType is sent as 0.
                var Mojodi = customers.AccountBalance(Settings.Username, Settings.Password, Settings.HashDeviceID, HesabID, source.SourceType ?? 0);

                Frm_Status.BackgroundColor = Color.Green;
                TXT_StatusCaption.Text = "انتقال موفق";
                LA_Hesab.Text = source.DestinationId;
                // Amounts use the current culture's n0 format; a null Price shows as 0.
                LA_Price.Text = (source.Price ?? 0).ToString("n0");
                LA_Mojodi.Text = Mojodi.ToString("n0");
                Lbl_Rahgiri.Text = source.IpgRefid;
                Lbl_SanadID.Text = source.SanadId.Value.ToString();

                // Refreshes the cached account with the new balance.
                var Hesab = StaticModels.Hesabsource.Where(x => x.hesabID == HesabID).FirstOrDefault();
                if (Hesab != null)
                    Hesab.Mojodi = Mojodi;
            }
            else
            {
                gride_Reception.IsVisible = false;
                Frm_Status.BackgroundColor = Color.Red;
                TXT_StatusCaption.Text = "انتقال ناموفق";
            }
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }

        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Navigation.InsertPageBefore(new Galridex_LoginPage(), Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            // Back does the same as Home, so leaving this receipt never returns to the deposit
            // form.
            Btn_Home_Clicked(sender, e);
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // The new main page becomes the root and every page above it, including this one, is
            // popped.
            Navigation.InsertPageBefore(new Galridex_MainPage(), Navigation.NavigationStack[0]);
            Navigation.PopToRootAsync();
        }
    }
}
