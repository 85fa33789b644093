// The bill code page's constructor and buttons, missing from its piece (which holds only a popup
// template): Galridex_BillPaymentMain opens it with the account, the bill and its GetTransferToken reply;
// Submit checks the code and pays through GalridexWBS.BillPayment, then Galridex_BillPaymentReciption
// replaces it.
using System;
using System.Globalization;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SolvoVia.Views.BillPayment
{
    public partial class Galridex_BillPaymentToken
    {
        private HesabSourceViewModel HesabSourcemodel;
        /// <summary>
        /// Ticks every second from construction. TokenRemainTime counts down from TokenInitTime,
        /// and reaching zero swaps Submit for Refresh.
        /// </summary>
        private System.Timers.Timer TokenTimer;
        private int TokenInitTime;
        private int TokenRemainTime;
        private string BillID;
        private string PaymentId;
        private BillInfo Bill;
        /// <summary>
        /// The token reply: its Token is compared with what the user types, and its RequestCode
        /// goes to BillPayment. Refresh replaces it.
        /// </summary>
        private TransferToken TransferTokenObject;
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        private CultureInfo englishUSCulture = new CultureInfo("en-US");

        public Galridex_BillPaymentToken(HesabSourceViewModel Source, string BillID, string PaymentId, BillInfo Bill, TransferToken TransferTokenObject)
        {
            InitializeComponent();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            Appearing += (s, e) => LogoutTimer.Start();
            // This is the view model the bill page passed, so balance updates made here reach that
            // page's header too.
            HesabSourcemodel = Source;
            this.BillID = BillID;
            this.PaymentId = PaymentId;
            this.Bill = Bill;
            this.TransferTokenObject = TransferTokenObject;
            CurentHesabView.BindingContext = HesabSourcemodel;
            Lbl_BillName.Text = Bill.BillName;
            Lbl_BillID.Text = BillID;
            Lbl_PaymentID.Text = PaymentId;
            Lbl_Price.Text = Bill.Amount.ToString("n0", englishUSCulture);
            Lbl_PriceFA.Text = HumanReadableInteger.NumberToText(Bill.Amount / 10, Language.Persian) + " تومان ";
            // The code stays valid for 120 seconds, shown as mm:ss.
            TokenTimer = new System.Timers.Timer(1000);
            TokenInitTime = 120;
            TokenRemainTime = TokenInitTime;
            // Minutes and seconds are padded to two digits: 120 shows 02:00 and 75 shows 01:15.
            GagTimer.Value = (TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture);
            TokenTimer.Elapsed += TokenTimer_Elapsed;
            // The code countdown starts at construction rather than on Appearing.
            TokenTimer.Start();
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }

        private void LogoutTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Navigation.InsertPageBefore(new Galridex_LoginPage(), Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        private void TokenTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed runs on a worker thread, so the decrement and the label update run together
            // on the main thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                TokenRemainTime = TokenRemainTime - 1;
                GagTimer.Value = (TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture);
                // At zero Submit is swapped for Refresh, so a new code has to be requested first.
                if (TokenRemainTime <= 0)
                {
                    // Stopping here keeps the count from going below zero.
                    TokenTimer.Stop();
                    Btn_Submit.IsVisible = false;
                    Btn_Refresh.IsVisible = true;
                    GagTimer.IsVisible = false;
                }
            });
        }

        /// <summary>
        /// Runs on the main thread and requests a new token. On success the countdown resets to
        /// TokenInitTime, and Submit and the timer label come back. An exception leaves the Refresh
        /// state as it was and shows an alert.
        /// </summary>
        private void Btn_Refresh_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            try
            {
                LA_Error.IsVisible = false;
                GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                TransferTokenObject = galridexWBS.GetTransferToken(Settings.Username, Settings.Password, Settings.HashDeviceID,
                    HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture), (short)HesabSourcemodel.CurrentHesab.HesabType,
                    Bill.Amount, BillID, false, Guid.Empty, Guid.Parse("F7F8C8BB-EB4D-4463-96FA-6C38AE214C25"), "");
                TokenRemainTime = TokenInitTime;
                Btn_Refresh.IsVisible = false;
                GagTimer.Value = (TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture);
                GagTimer.IsVisible = true;
                Btn_Submit.IsVisible = true;
                TokenTimer.Start();
            }
            catch
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        private void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            // The entry text is read here on the main thread before the worker thread starts.
            var Code = TokenEntry.Text;
            new System.Threading.Thread(() => SubmitPayment(Code)).Start();
        }

        private void SubmitPayment(string Code)
        {
            string Error;
            try
            {
                // Checks run in order: empty code first, then a local match against the issued
                // token with both sides trimmed. So " 1234 " matches "1234", and a wrong code
                // never reaches BillPayment.
                if (string.IsNullOrEmpty(Code))
                    Error = "رمز یکبارمصرف را وارد نمایید";
                else if (TransferTokenObject.Token.Trim() != Code.Trim())
                    Error = "رمز یکبارمصرف اشتباه است";
                else
                {
                    GalridexWBS WBSServiceClient = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    var Result = WBSServiceClient.BillPayment(Settings.Username, Settings.Password, Settings.HashDeviceID,
                        HesabSourcemodel.CurrentHesab.hesabID, HesabSourcemodel.CurrentHesab.HesabType, BillID, PaymentId, Bill.BillName,
                        Bill.Amount.ToString(englishUSCulture), TransferTokenObject.RequestCode, Code.Trim(), Settings.CustomerCode);
                    // Payment counts only with issuccess and an Rscode of 0; any other reply shows
                    // the service message.
                    if (Result.issuccess && Result.Rscode == 0)
                    {
                        // The result text becomes the BillPaymentInfo that the receipt page shows.
                        var Info = JsonConvert.DeserializeObject<BillPaymentInfo>(Result.result.ToString());
                        // The paid amount leaves the account: its balance on this page and the dashboard is read again.
                        var hesabprop = WBSServiceClient.AccountBalance2(Settings.Username, Settings.Password, Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.hesabID, HesabSourcemodel.CurrentHesab.HesabType);
                        // These setters raise change notices, so the header bound to CurrentHesab
                        // shows the new balance. Berozresani records the device time of this
                        // refresh.
                        HesabSourcemodel.CurrentHesab.Mojodi = hesabprop.fldMojoodi;
                        HesabSourcemodel.CurrentHesab.bardasht = hesabprop.bardasht;
                        HesabSourcemodel.CurrentHesab.Berozresani = DateTime.Now;
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            TokenTimer.Stop();
                            // The receipt is inserted under this page and this page is popped, so
                            // Back from the receipt cannot return to the spent code. TokenTimer is
                            // stopped first so no tick runs on the removed page.
                            Navigation.InsertPageBefore(new Galridex_BillPaymentReciption(HesabSourcemodel, Info), this);
                            await Navigation.PopAsync();
                        });
                        return;
                    }
                    Error = Result.message;
                }
            }
            catch
            {
                Error = "خطای سیستمی لطفا دوباره تلاش کنید";
            }
            // Failure path: the session timer restarts and the button returns along with the
            // message, so the user can retype the code while the countdown goes on.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                LogoutTimer.Start();
                LA_Error.IsVisible = true;
                LA_Error.Text = Error;
                Btn_SubmitIndicator.IsVisible = false;
                Btn_SubmitIndicator.IsBusy = false;
                Btn_Submit.IsEnabled = true;
                Btn_SubmitLabel.IsVisible = true;
            });
        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // TokenTimer is stopped on every way out, so it does not keep ticking for a page that
            // is no longer shown.
            TokenTimer.Stop();
            Navigation.PopAsync();
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            TokenTimer.Stop();
            Navigation.PopToRootAsync();
        }

        private void Btn_Cancle_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            TokenTimer.Stop();
            Navigation.PopToRootAsync();
        }
    }
}
