// The bill page's constructor and buttons, missing from its piece (which holds only the notice popup's
// template, HesabErrorTemplate): the dashboard opens it with the selected account's index; BillValidate shows the bill,
// GetTransferToken (bill token type) sends the code and Galridex_BillPaymentToken pays it.
using System;
using System.Globalization;
using System.Threading;
using System.Timers;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.BillPayment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_BillPaymentMain
    {
        /// <summary>
        /// One-shot session timer that sends the user back to the login page when it fires; the
        /// handlers below stop it before leaving the page and restart it to reset the countdown.
        /// </summary>
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        HesabSourceViewModel HesabSourcemodel = new HesabSourceViewModel();
        /// <summary>
        /// CurrentBill, BillID and PaymentId are set together only when an inquiry returns bill
        /// details, and SubmitBill reads all three.
        /// </summary>
        BillInfo CurrentBill;
        string BillID;
        string PaymentId;
        /// <summary>
        /// A fixed culture keeps digit grouping and number text the same whatever the device locale
        /// is.
        /// </summary>
        CultureInfo englishUSCulture = new CultureInfo("en-US");

        private sealed partial class HesabErrorTemplate
        {
            internal object[] parentValues;
        }

        public Galridex_BillPaymentMain(int SelectedHesab)
        {
            InitializeComponent();
            // Each time the page shows again, for example after a pushed page is popped, the
            // countdown starts over.
            Appearing += (sender, e) => LogoutTimer.Start();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            // With AutoReset false the timer fires once per Start.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            // SelectedHesab is an index into StaticModels.Hesabsource; an index outside the list
            // throws here.
            HesabSourcemodel.CurrentHesab = StaticModels.Hesabsource[SelectedHesab];
            CurentHesabView.BindingContext = HesabSourcemodel;
            popupnotification_Hesab.PopupView.ContentTemplate = new DataTemplate(new HesabErrorTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false lets the default back navigation go ahead once the timer is stopped.
            LogoutTimer.Stop();
            return false;
        }

        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a worker thread, so navigation is sent to the main thread. The login
            // page is inserted under the current root, and PopToRootAsync then removes every page
            // above it, which leaves login as the only page.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Navigation.InsertPageBefore(new Galridex_LoginPage(), Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        private async void Btn_Hesab_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // The button stays disabled until the modal closes, so a second tap cannot open
            // another selector.
            Btn_Hesab.IsEnabled = false;
            await Navigation.PushModalAsync(new Galridex_HesabSelect(HesabSourcemodel), true);
            Btn_Hesab.IsEnabled = true;
        }

        private void Btn_Inquiry_Clicked(object sender, EventArgs e)
        {
            // Stop then Start resets the session countdown to its full interval.
            LogoutTimer.Stop();
            LogoutTimer.Start();
            // The previous result and Submit are hidden first, so a bill from an earlier inquiry
            // cannot be paid after the codes change.
            popupnotification_Hesab.IsOpen = false;
            LA_Error.IsVisible = false;
            BillInfoView.IsVisible = false;
            Btn_Submit.IsVisible = false;
            var Bill = BillIDEntry.Text.ConvertDigitChar();
            var Payment = PaymentIDEntry.Text.ConvertDigitChar();
            if (string.IsNullOrWhiteSpace(Bill) || string.IsNullOrWhiteSpace(Payment))
            {
                LA_Error.IsVisible = true;
                LA_Error.Text = "شناسه قبض و شناسه پرداخت را وارد نمایید";
                return;
            }
            Btn_InquiryIndicator.IsVisible = true;
            Btn_InquiryIndicator.IsBusy = true;
            Btn_Inquiry.IsEnabled = false;
            Btn_InquiryLabel.IsVisible = false;
            // The service call runs on its own thread to keep the page responsive, and Inquire
            // reports back on the main thread.
            new Thread(() => Inquire(Bill.Trim(), Payment.Trim())).Start();
        }

        private void Inquire(string Bill, string Payment)
        {
            // Both start as null. An exception in the call leaves Result null and brings up the
            // generic alert, while Info stays null unless the reply holds a JSON object.
            GalridexWBSReturn Result = null;
            BillInfo Info = null;
            try
            {
                GalridexWBS wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                Result = wbs.BillValidate(Settings.Username, Settings.Password, Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.hesabID, HesabSourcemodel.CurrentHesab.HesabType, Bill, Payment);
                // A bill the bank knows comes with its details, even when it is refused (already paid).
                var Json = Result.result?.ToString();
                // Only a reply string beginning with { is read as BillInfo; a plain text result
                // leaves Info null.
                if (Json != null && Json.StartsWith("{"))
                    Info = JsonConvert.DeserializeObject<BillInfo>(Json);
            }
            catch
            {
            }
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Btn_InquiryIndicator.IsVisible = false;
                Btn_InquiryIndicator.IsBusy = false;
                Btn_Inquiry.IsEnabled = true;
                Btn_InquiryLabel.IsVisible = true;
                if (Result == null)
                {
                    DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    return;
                }
                // Acceptance needs both issuccess and an Rscode of 0. Otherwise the service
                // message is shown, along with the bill details if they came back.
                bool Accepted = Result.issuccess && Result.Rscode == 0;
                if (!Accepted)
                {
                    LA_Error.IsVisible = true;
                    LA_Error.Text = Result.message;
                }
                if (Info == null)
                    return;
                CurrentBill = Info;
                BillID = Bill;
                PaymentId = Payment;
                Lbl_BillName.Text = Info.BillName;
                Lbl_Price.Text = Info.Amount.ToString("n0", englishUSCulture);
                // Amount is shown as is on Lbl_Price and divided by 10 for the toman wording, e.g.
                // 125000 becomes the words for 12500.
                Lbl_PriceFA.Text = HumanReadableInteger.NumberToText(Info.Amount / 10, Language.Persian) + " تومان ";
                Lbl_Payable.Text = Info.isPayable ? "قابل پرداخت" : "پرداخت شده " + Info.PaidDate;
                BillInfoView.IsVisible = true;
                // Submit appears only for an accepted, payable bill; a refused or already paid
                // bill is shown without it.
                Btn_Submit.IsVisible = Accepted && Info.isPayable;
            });
        }

        private void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            // The session timer stays stopped while the token request runs and is restarted only
            // on the failure path. On success the next page takes over, and Appearing restarts the
            // timer on return.
            LogoutTimer.Stop();
            LA_Error.IsVisible = false;
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            new Thread(SubmitBill).Start();
        }

        private void SubmitBill()
        {
            string Error;
            try
            {
                GalridexWBS wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                var transferToken = wbs.GetTransferToken(Settings.Username, Settings.Password, Settings.HashDeviceID,
                    HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture), (short)HesabSourcemodel.CurrentHesab.HesabType,
                    CurrentBill.Amount, BillID, false, Guid.Empty, Guid.Parse("F7F8C8BB-EB4D-4463-96FA-6C38AE214C25"), "");
                // Only a non-empty Token opens the code page; an empty one falls through to the
                // error message.
                if (!string.IsNullOrEmpty(transferToken.Token))
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                        await Navigation.PushAsync(new Galridex_BillPaymentToken(HesabSourcemodel, BillID, PaymentId, CurrentBill, transferToken), true);
                    });
                    return;
                }
                Error = "خطای سیستمی : دوباره تلاش کنید";
            }
            catch
            {
                Error = "خطای سیستمی لطفا دوباره تلاش کنید";
            }
            // Shared failure path: it restarts the session timer, shows the message and puts the
            // button back.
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
            // The timer is stopped before leaving so it cannot fire later and send the user to
            // login from another page.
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
