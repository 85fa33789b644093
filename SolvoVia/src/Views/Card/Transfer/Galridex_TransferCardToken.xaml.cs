/*
 * Shows a card-to-card transfer confirmation page with the destination card, bank, amount and fee,
 * and waits for a one-time token that the user types or that is filled in from an incoming SMS. A
 * session timer is started in the constructor and restarted on Appearing; when it fires, the user
 * is sent to a login page, and the navigation handlers stop it. A one-second timer counts down the
 * token's lifetime and, at zero, replaces the submit button with a refresh button. Refresh
 * requests a new token and restarts both countdowns, while submit hands the work to SubmitTransfer
 * on a background thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using System.Globalization;
using SolvoVia.Events;
using SolvoVia.Helper;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using SolvoVia.Controls;
using Xamarin.Essentials;

namespace SolvoVia.Views.Card.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferCardToken : AnimationPage
    {
        private List<BankImage> bankImages;
        private CardSourceViewModel CardSourcemodel;
        private System.Timers.Timer TokenTimer;
        /// <summary>
        /// TokenInitTime is the full token lifetime in seconds. TokenRemainTime counts down from it
        /// on each tick and is reset from it on refresh.
        /// </summary>
        private int TokenInitTime;
        private int TokenRemainTime;
        private string DestinationName;
        private string BankName;
        private string CardDestination;
        private Int64 Price;
        private Int64 Karmozd;
        private string Description;
        private TransferToken TransferTokenObject;
        private SadadBankCardInfo Cardinfo;
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        private CultureInfo englishUSCulture = new CultureInfo("en-US");
		public Galridex_TransferCardToken(CardSourceViewModel Source, string DestinationName, string CardDestination, string BankName, Int64 Price, Int64 Karmozd, string Description, TransferToken TransferTokenObject, SadadBankCardInfo Cardinfo, List<BankImage> bankImages)
		{
            InitializeComponent();
            this.LogoutTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.LogoutTimer_Elapsed);
            this.LogoutTimer.Interval = Config.SessionTimeOut;
            // With AutoReset off, the timer fires once per Start, so each Stop then Start pair
            // restarts the full Config.SessionTimeOut countdown.
            this.LogoutTimer.AutoReset = false;
            this.LogoutTimer.Start();
            this.Appearing += Galridex_TransferCardToken_Appearing;
            try
            {

                this.bankImages = bankImages;
                // Lets an incoming SMS fill TokenEntry. The handler unsubscribes itself after the
                // first message that yields a token.
                GlobalEvents.OnSMSReceived += GlobalEvents_OnSMSReceived;
                CardSourcemodel = Source;
                this.Cardinfo = Cardinfo;
                this.DestinationName = DestinationName;
                // Expects at least 16 undashed characters, e.g. "6037991234567890" becomes
                // "6037-9912-3456-7890". Shorter input throws here, and the empty catch then skips
                // every remaining step of this setup block, including the token timer.
                this.CardDestination = CardDestination.Substring(0, 4) + "-" + CardDestination.Substring(4, 4) + "-" + CardDestination.Substring(8, 4) + "-" + CardDestination.Substring(12, 4);
                this.Price = Price;
                this.Karmozd = Karmozd;
                this.Description = Description;
                this.TransferTokenObject = TransferTokenObject;
                this.BankName = BankName;
                Lbl_Description.Text = Description;
                Lbl_Destination.Text = this.CardDestination;
                Lbl_BankName.Text = BankName;
                Lbl_DestinationName.Text = DestinationName;
                Lbl_Price.Text = Price.ToString("n0", englishUSCulture);
                // Price is divided by 10 with integer division before being spelled out in Persian
                // words, e.g. 50000 gives the words for 5000.
                Lbl_PriceFA.Text = DNTPersianUtils.Core.HumanReadableInteger.NumberToText(Price / 10, DNTPersianUtils.Core.Language.Persian) + " تومان ";
                Lbl_Karmozd.Text = Karmozd.ToString("n0", englishUSCulture);
                // The first six digits of the raw destination number are parsed as an integer and
                // matched against BIN. The first match's BankCode picks the image, e.g. BankCode
                // 12 gives "b12.png". With no match, the image is left unchanged.
                var annotherword = bankImages.Where(x => x.BIN == Convert.ToInt32(CardDestination.Substring(0, 6), englishUSCulture)).FirstOrDefault();
                if (annotherword != null)
                {
                    Img_BankImage.Source = "b" + annotherword.BankCode.ToString() + ".png";
                }
                CurentCardView.BindingContext = CardSourcemodel;
                TokenTimer = new System.Timers.Timer();
                TokenTimer.Interval = 1000;
                TokenInitTime = 120;
                TokenRemainTime = TokenInitTime;
                // Formats as minutes:seconds, e.g. 120 gives "02:00" and 75 gives "01:15".
                GagTimer.Value = (TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture);
                TokenTimer.Elapsed += TokenTimer_Elapsed;
                TokenTimer.Start();
            }
            catch { }
            try
            {
                // The permission check blocks on Result. If permission is not granted, a rationale
                // alert is shown when the plugin asks for one, then the request is started without
                // awaiting its outcome.
                if (CrossPermissions.Current.CheckPermissionStatusAsync<SmsPermission>().Result != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    var Permissionflag = CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Sms).Result;
                    if (Permissionflag)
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
        /// Returning false keeps the default back navigation. The session timer is stopped so it
        /// cannot send the user to login after they leave.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }

        private void Galridex_TransferCardToken_Appearing(object sender, EventArgs e)
        {
            // Restarts the session countdown whenever the page becomes visible again.
            LogoutTimer.Start();
        }

        private void LogoutTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed runs off the UI thread, so the navigation is marshalled to the main thread.
            // Inserting the login page below the bottom of the stack and popping to root leaves
            // the login page as the only page.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Galridex_LoginPage galridex_LoginPage = new Galridex_LoginPage();
                Navigation.InsertPageBefore(galridex_LoginPage, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
                return;
            });
        }

        private async void TokenTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // The decrement runs on the main thread, which keeps it in order with the refresh
                // handler that resets TokenRemainTime.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    TokenRemainTime = TokenRemainTime - 1;
                    GagTimer.Value = (TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture);
                    // Only the exact value zero stops the timer and shows the refresh button.
                    if (TokenRemainTime == 0)
                    {
                        TokenTimer.Stop();
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Btn_Submit.IsVisible = false;
                            Btn_Refresh.IsVisible = true;
                            GagTimer.IsVisible = false;
                            return;
                        });
                    }
                    return;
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
                // SenderNumber holds a comma-separated list. A message counts when its sender
                // number contains any entry in that list.
                var word = Settings.SenderNumber.Split(',');
                for (int i = 0; i < word.Length; i++)
                {
                    if (e.PhoneNumber.Contains(word[i]))
                    {
                        Regex regex = new Regex(@"[0-9]+");
                        // Takes the first run of digits in the message, e.g. "Code 48213 valid"
                        // gives "48213". Messages with no digits leave the subscription in place.
                        var v = regex.Match(e.Message);
                        if (v.Success)
                        {
                            TokenEntry.Text = v.Value;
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

        private void Btn_Refresh_Clicked(object sender, EventArgs e)
        {
            try
            {
                LA_Error.IsVisible = false;
                GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // Subscribes again because the handler removes itself after a successful match.
                GlobalEvents.OnSMSReceived += GlobalEvents_OnSMSReceived;
                // Requests a new token using the source and destination card numbers with dashes
                // stripped and the same Price. The remaining arguments are fixed values.
                TransferTokenObject = galridexWBS.GetTransferToken(Settings.Username, Settings.Password, Settings.HashDeviceID, CardSourcemodel.CurrentCard.CardNumber.Replace("-", ""),0, Price, CardDestination.Replace("-", ""), false, Guid.Empty, Guid.Parse("F211A3E7-7DB7-4420-8330-CA6128BD8EF8"), "");
                // Resets the countdown before the timer restarts so the display shows the full
                // lifetime.
                TokenRemainTime = TokenInitTime;
                Btn_Refresh.IsVisible = false;
                GagTimer.Value = (TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture);
                GagTimer.IsVisible = true;
                Btn_Submit.IsVisible = true;
                TokenTimer.Start();
                // Stopping and then starting restarts the session countdown after user activity.
                // The catch below does the same, so a failed refresh still counts as activity.
                LogoutTimer.Stop();
                LogoutTimer.Start();
            }
            catch
            {
                LogoutTimer.Stop();
                LogoutTimer.Start();
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            // The session timer stays stopped while the transfer runs. The busy indicator and the
            // disabled button prevent a second submit, and SubmitTransfer runs on its own thread.
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            System.Threading.Thread thr = new System.Threading.Thread(SubmitTransfer);
            thr.Start();
        }

        /// <summary>
        /// Back pops one page, while Home and Cancel both pop to root. Each stops the session timer
        /// first.
        /// </summary>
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

        private void Btn_Cancle_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }
    }
}
