/*
 * Shows a pending transfer from an account to a card, gives its confirmation code two minutes of
 * validity, fills that code from a matching SMS, lets the user request a new code, and hands
 * submission to a background thread. The logout timer fires once per Start and sends the user to
 * the login page unless leaving the page or submitting stops it first. The countdown field
 * TokenRemainTime is lowered by each timer tick and reset by the refresh button.
 * TransferTokenObject starts as the token passed in and is replaced by each refresh.
 */
using SolvoVia.Events;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using FormsControls.Base;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Transfer.HesabToCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferHesabToCardZalvotoToken : AnimationPage
    {
        List<BankImage> bankImages;
        ViewModels.HesabSourceViewModel HesabSourcemodel;
        Timer TokenTimer;
        int TokenInitTime;
        int TokenRemainTime;
        String DestinationName;
        String BankName;
        CultureInfo englishUSCulture = new CultureInfo("en-US");
        Timer LogoutTimer = new Timer();
        String _ShebaDestination;
        long Price;
        long Karmozd;
        string Description;
        CalcPayaTransferWage PayaTransferWage = new CalcPayaTransferWage();
        string _CardNumber;
        TransferToken TransferTokenObject;
        ZalvotoNovin_BankCardInfo _BankCardInfo;
        public Galridex_TransferHesabToCardZalvotoToken(ViewModels.HesabSourceViewModel Source, String DestinationName, String CardNumber, long Price, long Karmozd, string Description, TransferToken TransferTokenObject, ZalvotoNovin_BankCardInfo BankCardInfo, List<BankImage> bankImages)
        {
            // The logout timer is set up and started before the try block, so the session limit is
            // in place even if later setup throws.
            InitializeComponent();
            Appearing += Galridex_TransferShebaToken_Appearing;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            try
            {
                _BankCardInfo = BankCardInfo;
                this.bankImages = bankImages;
                GlobalEvents.OnSMSReceived += GlobalEvents_OnSMSReceived;
                HesabSourcemodel = Source;
                this.DestinationName = DestinationName;
                this.Price = Price;
                this.Karmozd = Karmozd;
                this.Description = Description;
                this.TransferTokenObject = TransferTokenObject;
                this.Lbl_Description.Text = Description;
                this.Lbl_Destination.Text = CardNumber;
                this._CardNumber = CardNumber;
                this.Lbl_DestinationName.Text = DestinationName;
                this.Lbl_Price.Text = Price.ToString("n0", englishUSCulture);
                // Price is in rials, and dividing by 10 gives tomans, with integer division
                // dropping the last digit. For 500000 the figure label shows "500,000" and the
                // words spell 50000 tomans.
                this.Lbl_PriceFA.Text = HumanReadableInteger.NumberToText(Price / 10, Language.Persian) + " تومان ";
                this.Lbl_Karmozd.Text = Karmozd.ToString("n0", englishUSCulture);
                // The first six characters of the card number are parsed as an integer and
                // compared with each BankImage BIN. With no match, image stays null and the bank
                // logo and name are left as they are.
                var image = bankImages.Where(x => x.BIN == Convert.ToInt32((CardNumber.Substring(0, 6)), englishUSCulture)).FirstOrDefault();
                if (image != null)
                {
                    this.Img_BankImage.IsVisible = true;
                    this.Lbl_BankName.IsVisible = true;
                    // The logo file name is built from the bank code, so bank code 17 gives
                    // "b17.png". BankName is set here too, so it stays unset when no bank matches.
                    this.Img_BankImage.Source = "b" + image.BankCode.ToString() + ".png";
                    this.Lbl_BankName.Text = BankName = image.BankName;
                }
                CurentHesabView.BindingContext = HesabSourcemodel;

                // A one-second timer counts down 120 seconds. The label shows minutes:seconds with
                // each part padded to two digits, so 120 shows "02:00" and 75 shows "01:15".
                TokenTimer = new Timer();
                TokenTimer.Interval = 1000;
                TokenInitTime = 120;
                TokenRemainTime = TokenInitTime;
                GagTimer.Value = (TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture);
                TokenTimer.Elapsed += TokenTimer_Elapsed;
                TokenTimer.Start();
            }
            catch (Exception)
            {
            }
            try
            {
                // The status is read by blocking on .Result, and permission is requested only when
                // SMS access is not already granted.
                if (CrossPermissions.Current.CheckPermissionStatusAsync<SmsPermission>().Result != PermissionStatus.Granted)
                {
                    if (CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location).Result)
                    {
                        DisplayAlert("دسترسی پیامک", "برای دریافت خودکار نیاز به دسترسی به پیامک وجود دارد", "بستن");
                    }
                    CrossPermissions.Current.RequestPermissionAsync<SmsPermission>();

                }
            }
            catch
            {
                DisplayAlert("خطا", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        /// <summary>
        /// Returning false lets the default back navigation go ahead, and stopping the logout timer
        /// keeps it from firing after the page is left.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }

        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised off the UI thread, so the navigation is posted to the main thread.
            // Inserting the login page below the root and then popping to root leaves the login
            // page as the only page.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                var Login = new Views.Galridex_LoginPage();
                Navigation.InsertPageBefore(Login, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        private void Galridex_TransferShebaToken_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }
        private async void TokenTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {


                // The decrement runs on the main thread, the same thread as the refresh handler
                // that resets the count.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    TokenRemainTime--;
                    GagTimer.Value = (TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture);
                    // At zero the countdown stops and Submit gives way to Refresh, so only a new
                    // code request lets the user submit again.
                    if (TokenRemainTime == 0)
                    {
                        TokenTimer.Stop();
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Btn_Submit.IsVisible = false;
                            Btn_Refresh.IsVisible = true;
                            GagTimer.IsVisible = false;
                        });
                    }
                });
            }
            catch
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

            }
        }

        private void GlobalEvents_OnSMSReceived(object sender, SMSEventArgs e)
        {
            try
            {
                // Settings.SenderNumber holds comma-separated numbers, and each one is matched as
                // a substring of the sender. The first run of digits in the message becomes the
                // code.
                string[] SenderNumberSplit = Settings.SenderNumber.Split(',');

                for (int i = 0; i < SenderNumberSplit.Length; i++)
                {
                    if (e.PhoneNumber.Contains(SenderNumberSplit[i]))
                    {
                        Regex rx = new Regex("[0-9]+");
                        Match mat = rx.Match(e.Message);
                        if (mat.Success)
                        {
                            TokenEntry.Text = mat.Value;
                            // Unsubscribing after the first fill keeps later messages from
                            // overwriting the code. Refresh subscribes again for the next code.
                            GlobalEvents.OnSMSReceived -= GlobalEvents_OnSMSReceived;
                            break;
                        }
                    }
                }

            }
            catch
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        /// <summary>
        /// Restarting the logout timer gives a full session interval from this tap.
        /// </summary>
        private void Btn_Refresh_Clicked(object sender, EventArgs e)
        {

            LogoutTimer.Stop();
            LogoutTimer.Start();

            try
            {
                LA_Error.IsVisible = false;
                GalridexWBS WBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // A refresh with no SMS in between adds this handler again, so it runs once for
                // each subscription.
                GlobalEvents.OnSMSReceived += GlobalEvents_OnSMSReceived;

                // The card number is sent with its dashes removed, so "6037-9912-3456-7890"
                // becomes "6037991234567890". The returned token replaces the previous one.
                TransferTokenObject = WBS.GetTransferToken(Settings.Username, Settings.Password, Settings.HashDeviceID
                    , HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture)
                    , (short)HesabSourcemodel.CurrentHesab.HesabType, Price, _CardNumber.Replace("-", ""), false, Guid.Empty, Guid.Parse("00000000-0000-0000-0000-000000000000"), "");

                // Resetting the count to 120 and restoring Submit and the countdown label undoes
                // what the expiry branch changed.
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

        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            // Submitting stops the logout timer, and disabling the button blocks repeat taps while
            // the request runs.
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            // Checkt runs on a new thread, so the page stays responsive while it works.
            System.Threading.Thread CallThread = new System.Threading.Thread(async () =>
            {
                Checkt();
            });
            CallThread.Start();
        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            // The logout timer is stopped before each navigation away, so it cannot fire from a
            // page that is no longer shown.
            LogoutTimer.Stop();
            Navigation.PopAsync();
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            this.Navigation.PopToRootAsync();
        }

        private void Btn_Cancle_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            this.Navigation.PopToRootAsync();

        }
    }
}
