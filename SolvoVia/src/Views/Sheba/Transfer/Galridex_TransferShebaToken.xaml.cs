/*
 * Shows a pending account-to-sheba transfer and lets the user confirm it with a one-time code
 * within 120 seconds. The constructor stores the transfer fields, fills the labels and starts two
 * timers. The one-shot LogoutTimer makes a new login page the root when it fires, and a one-second
 * TokenTimer counts the code down on GagTimer. At zero, Submit gives way to Refresh, which
 * requests a new TransferToken and restarts the count. Submit checks the typed code on a worker
 * thread, calls Customer_Account_To_Shaba, and on success replaces this page with the receipt
 * page; otherwise LA_Error shows the reason.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Sheba.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferShebaToken : FormsControls.Base.AnimationPage
    {
        private List<BankImage> bankImages;
        private HesabSourceViewModel HesabSourcemodel;
        private System.Timers.Timer TokenTimer;
        /// <summary>
        /// Full validity in seconds; Refresh resets the count to this value.
        /// </summary>
        private int TokenInitTime;
        /// <summary>
        /// Seconds left on the current code. It is changed only on the main thread: in the tick's
        /// main-thread callback and in the Refresh click handler.
        /// </summary>
        private int TokenRemainTime;
        private string DestinationName;
        private string BankName;
        private string ShabaDestination;
        private long Price;
        private long Karmozd;
        private string Description;
        /// <summary>
        /// Holds the issued Token that Submit compares against and the RequestCode the transfer is
        /// sent with. Refresh replaces it.
        /// </summary>
        private TransferToken TransferTokenObject;
        /// <summary>
        /// Supplies the payment account, bank code, contracting party, transfer type and wage for
        /// the transfer call.
        /// </summary>
        private CalcPayaTransferWage transferWage;
        /// <summary>
        /// Session timeout; each user action restarts it with Stop then Start.
        /// </summary>
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        private CultureInfo englishUSCulture = new CultureInfo("en-US");

        public Galridex_TransferShebaToken(HesabSourceViewModel Source, string DestinationName, string ShabaDestination, string BankName, long Price, long Karmozd, string Description, TransferToken TransferTokenObject, Shabainfo shabainfo, List<BankImage> bankImages, CalcPayaTransferWage transferWage)
        {
            InitializeComponent();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            // With AutoReset off, the timer fires once per Start instead of repeating.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            // Restarts the session countdown whenever the page comes back into view, for example
            // after a pushed page is popped.
            Appearing += (s, e) => LogoutTimer.Start();
            try
            {
                HesabSourcemodel = Source;
                this.DestinationName = DestinationName;
                this.ShabaDestination = ShabaDestination;
                this.BankName = BankName;
                this.Price = Price;
                this.Karmozd = Karmozd;
                this.Description = Description;
                this.TransferTokenObject = TransferTokenObject;
                this.bankImages = bankImages;
                this.transferWage = transferWage;
                CurentHesabView.BindingContext = HesabSourcemodel;
                Lbl_Destination.Text = ShabaDestination;
                Lbl_DestinationName.Text = DestinationName;
                Lbl_BankName.Text = BankName;
                Lbl_Price.Text = Price.ToString("n0", englishUSCulture);
                // Dividing by 10 converts rials to tomans for the spelled-out amount, so 1,500,000
                // is written as 150,000 in Persian words. The integer division drops the last
                // digit: 1,500,005 also gives 150,000.
                Lbl_PriceFA.Text = DNTPersianUtils.Core.HumanReadableInteger.NumberToText(Price / 10, DNTPersianUtils.Core.Language.Persian) + " تومان ";
                Lbl_Karmozd.Text = Karmozd.ToString("n0", englishUSCulture);
                Lbl_Description.Text = Description;
                // The code stays valid for 120 seconds, shown as mm:ss.
                TokenTimer = new System.Timers.Timer(1000);
                TokenInitTime = 120;
                TokenRemainTime = TokenInitTime;
                // Minutes and seconds are zero-padded to two digits: 120 shows "02:00" and 75
                // shows "01:15".
                GagTimer.Value = (TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture);
                TokenTimer.Elapsed += TokenTimer_Elapsed;
                TokenTimer.Start();
            }
            catch
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation go ahead after the session timer is
            // stopped.
            return false;
        }

        /// <summary>
        /// System.Timers fires on a pool thread, so navigation is sent to the main thread. The
        /// login page is inserted below the current root, and PopToRootAsync then leaves it as the
        /// only page.
        /// </summary>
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
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // The tick and the display update both run on the main thread. At 1 second left, a
                // tick shows "00:00" and then takes the zero branch.
                TokenRemainTime = TokenRemainTime - 1;
                GagTimer.Value = (TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture);
                // At zero Submit is swapped for Refresh, so a new code has to be requested first.
                if (TokenRemainTime <= 0)
                {
                    TokenTimer.Stop();
                    Btn_Submit.IsVisible = false;
                    Btn_Refresh.IsVisible = true;
                    GagTimer.IsVisible = false;
                }
            });
        }

        /// <summary>
        /// Requests a fresh code synchronously for the same account, amount, sheba and description,
        /// then restarts the count. If the request throws, an alert is shown, the old token stays
        /// and Refresh remains visible.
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
                    HesabSourcemodel.CurrentHesab.hesabID.ToString(), (short)HesabSourcemodel.CurrentHesab.HesabType,
                    Price, ShabaDestination, false, Guid.Empty, Guid.Parse("63adca16-8f74-4c11-8461-b049282f2538"), Description);
                // The count goes back to TokenInitTime. TokenTimer was stopped at zero, so Start
                // resumes ticking.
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
            // The session timer stays stopped while the transfer runs and is restarted only on the
            // error path.
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            // The code is read here on the UI thread because the worker thread must not touch the
            // Entry.
            var Code = TokenEntry.Text;
            // The transfer runs on its own thread; every UI change goes back to the main thread.
            new System.Threading.Thread(() => SubmitTransfer(Code)).Start();
        }

        /// <summary>
        /// Runs off the UI thread. It produces either a navigation to the receipt page or an error
        /// message, and the error is applied to the UI at the end.
        /// </summary>
        private void SubmitTransfer(string Code)
        {
            string Error;
            try
            {
                // Both sides are trimmed before comparing, so " 12345 " matches a token of
                // "12345".
                if (string.IsNullOrEmpty(Code))
                    Error = "رمز یکبارمصرف را وارد نمایید";
                else if (TransferTokenObject.Token.Trim() != Code.Trim())
                    Error = "رمز یکبارمصرف اشتباه است";
                else
                {
                    GalridexWBS WBSServiceClient = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    // The transfer is the one the code was issued for (RequestCode), with the description that
                    // its code request sent; the body stays empty.
                    var Result = WBSServiceClient.Customer_Account_To_Shaba(Settings.Username, Settings.Password, Settings.HashDeviceID,
                        TransferTokenObject.RequestCode.ToString(), Code.Trim(), new ShabaTransferRequest(), DestinationName, (int)Karmozd, Settings.CustomerCode,
                        transferWage.PaymentAccountId, transferWage.PaymentAccountBankCode, transferWage.PayaContractingPartyCode, transferWage.PayaTranferType, transferWage.TransferWage);
                    // A true Result hands off to the receipt page. A false one falls through to
                    // the transfer-error message.
                    if (Result.Result)
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            // The receipt gets the current time as a Persian short date-time and
                            // the bank's RefID formatted in en-US.
                            var Reciption = new Galridex_TransferShebaReciption(HesabSourcemodel, DestinationName, ShabaDestination, BankName, Price, Karmozd, Description,
                                DateTime.Now.ToPersianDateString(DateTimeExtension.PersianDateType.ShortDateTime), Result.RefID.ToString(englishUSCulture), bankImages);
                            // Inserting the receipt before this page and then popping replaces the
                            // token page. Back from the receipt therefore skips the code screen.
                            Navigation.InsertPageBefore(Reciption, this);
                            await Navigation.PopAsync();
                        });
                        // Returns early so the error UI below is not applied after a successful
                        // transfer.
                        return;
                    }
                    Error = "خطای سیستمی انتقال وجه";
                }
            }
            catch
            {
                Error = "خطای سیستمی لطفا دوباره تلاش کنید";
            }
            // Shows the error, restarts the session countdown and makes Submit usable again.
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
            // Goes back one page, to the screen that opened this one.
            Navigation.PopAsync();
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // Home and Cancel both return to the root page, dropping the whole transfer flow.
            Navigation.PopToRootAsync();
        }

        private void Btn_Cancle_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }
    }
}
