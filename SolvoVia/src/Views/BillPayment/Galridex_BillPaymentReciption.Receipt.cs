// The bill receipt page's constructor and buttons, missing from its piece (which holds only a popup
// template): Galridex_BillPaymentToken opens it with the account (balance already refreshed) and the
// BillPaymentInfo that GalridexWBS.BillPayment returned.
using System;
using System.Globalization;
using System.Timers;
using DNTPersianUtils.Core;
using SolvoVia.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.BillPayment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_BillPaymentReciption
    {
        /// <summary>
        /// One-shot session timer as on the other bill pages: it restarts on Appearing, and when it
        /// fires, login becomes the root page.
        /// </summary>
        Timer LogoutTimer = new Timer();
        CultureInfo englishUSCulture = new CultureInfo("en-US");

        public Galridex_BillPaymentReciption(HesabSourceViewModel Source, BillPaymentInfo Info)
        {
            InitializeComponent();
            Appearing += (sender, e) => LogoutTimer.Start();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            // The header binds to the same view model whose balance was refreshed before this page
            // opened.
            CurentHesabView.BindingContext = Source;
            Lbl_BillName.Text = Info.BillName;
            Lbl_BillID.Text = Info.BillID;
            Lbl_PaymentID.Text = Info.PaymentId;
            // Price arrives as text and must be a plain integer; a value with group separators or
            // a decimal point makes long.Parse throw inside the constructor.
            long Price = long.Parse(Info.Price, englishUSCulture);
            Lbl_Price.Text = Price.ToString("n0", englishUSCulture);
            // Long division by 10 gives the toman wording and drops any last digit, e.g. 125005
            // reads as 12500.
            Lbl_PriceFA.Text = HumanReadableInteger.NumberToText(Price / 10, Language.Persian) + " تومان ";
            Lbl_Datetime.Text = Info.PaymentDatetime;
            Lbl_Rahgiri.Text = Info.refid;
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
            LogoutTimer.Stop();
            // Back goes to the root like Home, skipping the bill inquiry page that is still below
            // this one.
            Navigation.PopToRootAsync();
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }
    }
}
