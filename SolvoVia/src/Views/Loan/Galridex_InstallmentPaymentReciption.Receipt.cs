// The receipt page's constructor and buttons, missing from its piece: Galridex_InstallmentPaymentToken
// (SubmitPayment) opens it with the account, the loan (already updated from LoanDetails), the price,
// the date and the reference number of Loan_Financial_Deposit_Document.
using System;
using System.Timers;
using SolvoVia.ViewModels;
using SolvoVia.ViewModels.Loan;
using DNTPersianUtils.Core;
using Xamarin.Essentials;

namespace SolvoVia.Views.Loan
{
    public partial class Galridex_InstallmentPaymentReciption
    {
        Timer LogoutTimer = new Timer();

        /// <summary>
        /// Single-shot session timer (AutoReset is false) that sends the user back to the login
        /// page after Config.SessionTimeOut milliseconds on this page.
        /// </summary>
        public Galridex_InstallmentPaymentReciption(HesabSourceViewModel Source, VamDestinationViewModel Destination, long Price, string Date, string RefID)
        {
            InitializeComponent();
            // Starts the session timer again each time the page reappears, because the back and
            // home handlers stop it.
            Appearing += (sender, e) => LogoutTimer.Start();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            CurentVamView.BindingContext = Destination;
            Lbl_Source.Text = Source.CurrentHesab.hesabID.ToString();
            // The "n0" format groups thousands and shows no decimals in the current culture, so
            // 1250000 becomes "1,250,000".
            Lbl_Price.Text = Price.ToString("n0");
            // Long division by 10 drops the last digit before the amount is written in Persian
            // words with the toman suffix, so 125005 is read out as 12500.
            Lbl_PriceFA.Text = HumanReadableInteger.NumberToText(Price / 10, Language.Persian) + " تومان ";
            Lbl_Datetime.Text = Date;
            Lbl_Rahgiri.Text = RefID;
        }

        /// <summary>
        /// Stops the session timer and returns false, so the platform still carries out its normal
        /// back navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }

        /// <summary>
        /// Elapsed runs on a timer thread, so navigation is moved to the main thread. The login
        /// page is inserted under the current root, and PopToRootAsync then leaves only the login
        /// page on the stack.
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
