// The receipt page's constructor and buttons, missing from its piece: Galridex_TransferHesabToken
// (Btn_Submit_ClickedAsync) opens it with the account (balance already refreshed), the destination
// account and its owner, the price, the description, the date and the reference number of
// Account_Financial_Deposit_Document.
using System;
using System.Globalization;
using System.Timers;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SolvoVia.Views.Hesab.Transfer.Hesab
{
    public partial class Galridex_TransferHesabReciption
    {
        /// <summary>
        /// A one-shot session timer: AutoReset is set to false in the constructor, and the
        /// Appearing handler starts it again.
        /// </summary>
        Timer LogoutTimer = new Timer();
        /// <summary>
        /// Kept as fields because Btn_Favourite_Clicked saves the destination under this name.
        /// </summary>
        string DestinationName;
        long HesabDestination;
        CultureInfo englishUSCulture = new CultureInfo("en-US");

        /// <summary>
        /// Fills the receipt labels from its arguments and binds the source account view to Source.
        /// It starts the session timer right away as well as on every Appearing.
        /// </summary>
        public Galridex_TransferHesabReciption(HesabSourceViewModel Source, string DestinationName, long HesabDestination, long Price, string Description, string Date, string RefID)
        {
            InitializeComponent();
            Appearing += (sender, e) => LogoutTimer.Start();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            this.DestinationName = DestinationName;
            this.HesabDestination = HesabDestination;
            CurentHesabView.BindingContext = Source;
            Lbl_Destination.Text = HesabDestination.ToString(englishUSCulture);
            Lbl_DestinationName.Text = DestinationName;
            // "n0" with en-US groups the digits without decimals, so 1234567 becomes "1,234,567".
            Lbl_Price.Text = Price.ToString("n0", englishUSCulture);
            // Integer division by 10 before spelling the amount in Persian words. For example,
            // 1234567 becomes 123456, and the remainder 7 is dropped.
            Lbl_PriceFA.Text = HumanReadableInteger.NumberToText(Price / 10, Language.Persian) + " تومان ";
            Lbl_Description.Text = Description;
            Lbl_Datetime.Text = Date;
            Lbl_Rahgiri.Text = RefID;
            popupnotification.PopupView.ContentTemplate = new DataTemplate(CreatePopupNotificationContent);
        }

        /// <summary>
        /// Stops the timer and returns false, so the default back navigation still happens.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }

        /// <summary>
        /// Elapsed fires off the UI thread, so the navigation is marshalled to the main thread. The
        /// login page is inserted below the current root and then everything is popped to it,
        /// leaving the login page as the only page.
        /// </summary>
        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Navigation.InsertPageBefore(new Galridex_LoginPage(), Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        /// <summary>
        /// Restarts the session timer, then saves the destination as a favourite. Only a true
        /// result opens the popup, and a one-shot 5000 ms timer closes it again on the main thread.
        /// </summary>
        private void Btn_Favourite_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            try
            {
                GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // The destination account is saved under its owner's name.
                if (galridexWBS.AddFavorit_BankAccount(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode, HesabDestination.ToString(englishUSCulture), DestinationName, UserUtility.FavoriteTypes[UserUtility.FavoriteType.Hesab].ToString()))
                {
                    popupnotification.IsOpen = true;
                    Timer tm = new Timer(5000);
                    tm.AutoReset = false;
                    tm.Elapsed += (a, en) => { MainThread.BeginInvokeOnMainThread(() => { popupnotification.IsOpen = false; }); };
                    tm.Start();
                }
            }
            catch (Exception)
            {
                // Shown for any exception from the favourite call. A false result, by contrast,
                // shows nothing.
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        /// <summary>
        /// Stops the timer first, so it cannot fire during or after the return to the root page.
        /// </summary>
        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Does the same as Btn_Back_Clicked: stops the timer and returns to the root page.
        /// </summary>
        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }
    }
}
