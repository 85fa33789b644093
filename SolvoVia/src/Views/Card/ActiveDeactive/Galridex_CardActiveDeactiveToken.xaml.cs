/*
 * This page waits for the user to enter a code, with a two-minute countdown that can refill the
 * code from an incoming SMS. The constructor starts a single-shot inactivity timer and a
 * one-second countdown timer, subscribes to the global SMS event and asks for SMS permission. Each
 * countdown tick updates the display on the main thread. At zero the countdown is hidden and a
 * refresh button appears. Refreshing requests a new transfer token and restarts the countdown.
 * Every way out of the page stops the inactivity timer, and if that timer fires it sends the user
 * back to the login page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using SolvoVia.Events;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Card.ActiveDeactive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    // ReSharper disable once RedundantExtendsListEntry
    public partial class Galridex_CardActiveDeactiveToken : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Single-shot inactivity timer. It is started in the constructor and again on Appearing,
        /// restarted by refresh, and stopped before any navigation away.
        /// </summary>
        private Timer LogoutTimer = new Timer();

        private CardSourceViewModel CardSourcemodel;
        /// <summary>
        /// Fires every second. Each tick lowers TokenRemainTime by one, and the timer stops itself
        /// when the value reaches zero.
        /// </summary>
        private Timer TokenTimer;
        /// <summary>
        /// Starting value of the countdown in seconds (120). Refresh resets TokenRemainTime to it.
        /// </summary>
        private int TokenInitTime;
        private int TokenRemainTime;
        private int reason;
        /// <summary>
        /// Replaced by the result of each successful refresh.
        /// </summary>
        private TransferToken TransferTokenObject;


        public Galridex_CardActiveDeactiveToken(CardSourceViewModel Source, int reason, TransferToken TransferTokenObject)
        {
            InitializeComponent();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            // With AutoReset off, the timer fires once per Start, so activity has to restart it to
            // postpone the logout.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            Appearing += Galridex_CardActiveDeactiveToken_Appearing;
            try
            {


                LA_Message.Text = "مشتری گرامی";
                LA_Message.Text += "\n";
                LA_Message.Text +=
                    "این عملیات غیرقابل برگشت بوده و صدور مجدد کارت صرفا در شعبه انجام می شود";
                GlobalEvents.OnSMSReceived += GlobalEvents_OnSMSReceived;
                CardSourcemodel = Source;
                this.reason = reason;
                this.TransferTokenObject = TransferTokenObject;
                CurentCardView.BindingContext = CardSourcemodel;
                TokenTimer = new Timer();
                TokenTimer.Interval = 1000;
                TokenInitTime = 120;
                TokenRemainTime = TokenInitTime;
                // Shown as minutes and seconds with two digits each. For example, 120 gives
                // "02:00" and 75 gives "01:15".
                GagTimer.Value = ($"{TokenRemainTime / 60:D2}") + ":" + ($"{TokenRemainTime % 60:D2}");
                TokenTimer.Elapsed += TokenTimer_Elapsed;
                TokenTimer.Start();
            }
            catch { }
            try
            {
                //Permission
                var permissionSMS = Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.SmsPermission>().Result;
                if (permissionSMS != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    // The explanation alert is shown only when the platform says a rationale
                    // should be given. The request on the next line is not awaited.
                    if (Plugin.Permissions.CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Sms).Result)
                    {
                        this.DisplayAlert("دسترسی پیامک", "برای دریافت خودکار نیاز به دسترسی به پیامک وجود دارد", "بستن");
                    }
                    Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.SmsPermission>();
                }
            }
            catch
            {
                this.DisplayAlert("خطا", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }

        }
        /// <summary>
        /// Returning false lets the default back navigation go ahead. Stopping the timer first
        /// keeps it from logging out from a page that is no longer shown.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }
        private void Galridex_CardActiveDeactiveToken_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }

        /// <summary>
        /// Elapsed runs off the UI thread, so navigation is sent to the main thread.
        /// </summary>
        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                var Logoutpage = new Galridex_LoginPage();
                // Putting the login page before the current root and then popping to root leaves
                // the login page as the only page on the stack.
                Navigation.InsertPageBefore(Logoutpage, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }
        /// <summary>
        /// Ticks are sent to the main thread, so TokenRemainTime is only changed there. Starting
        /// from 120, the 120th tick reaches 0, stops the timer and swaps the countdown for the
        /// refresh button.
        /// </summary>
        private async void TokenTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {

                    TokenRemainTime -= 1;
                    GagTimer.Value = ($"{TokenRemainTime / 60:D2}") + ":" + ($"{TokenRemainTime % 60:D2}");
                    if (TokenRemainTime == 0)
                    {
                        TokenTimer.Stop();
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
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
        /// <summary>
        /// Settings.SenderNumber is a comma-separated list. A message counts when its phone number
        /// contains any entry. The first run of digits in the message becomes the code, so "code
        /// 4821 valid" fills "4821".
        /// </summary>
        private void GlobalEvents_OnSMSReceived(object sender, SMSEventArgs e)
        {
            try
            {
                var SenderList = Settings.SenderNumber.Split(',');
                for (var i = 0; i < SenderList.Length; i++)
                {
                    if (e.PhoneNumber.Contains(SenderList[i]))
                    {
                        System.Text.RegularExpressions.Regex reg =
                        new System.Text.RegularExpressions.Regex("[0-9]+");

                        System.Text.RegularExpressions.Match m = reg.Match(e.Message);
                        if (m.Success)
                        {
                            TokenEntry.Text = m.Value;
                            // Unsubscribing after the first match keeps later messages from
                            // overwriting the code. Refresh subscribes again.
                            GlobalEvents.OnSMSReceived -= GlobalEvents_OnSMSReceived;
                            break;
                        }
                    }
                }
            }
            catch
            {
                this.DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }
        private void Btn_Refresh_Clicked(object sender, EventArgs e)
        {

            try
            {
                // Stop followed by Start restarts the full inactivity interval.
                LogoutTimer.Stop();
                LogoutTimer.Start();
                LA_Error.IsVisible = false;
                var WbsService = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // Subscribing before the request means an SMS that arrives right after it can
                // still fill the code.
                GlobalEvents.OnSMSReceived += GlobalEvents_OnSMSReceived;

                // The card number is sent without dashes; the new code replaces the one Submit
                // checks, and the countdown restarts whenever this call returns without throwing.
                TransferTokenObject = WbsService.GetTransferToken(Settings.Username, Settings.Password,

                Settings.HashDeviceID, CardSourcemodel.CurrentCard.CardNumber.Replace("-", ""),
                0,

                0L, "", false, Guid.Empty,
                Guid.Parse("a7eef25f-29c1-459c-a6e3-d85ae96358bb"),
                "");
                TokenRemainTime = TokenInitTime;
                Btn_Refresh.IsVisible = false;
                GagTimer.Value = ($"{TokenRemainTime / 60:D2}") + ":" + ($"{TokenRemainTime % 60:D2}");
                GagTimer.IsVisible = true;
                TokenTimer.Start();
            }
            catch
            {
                // If the request throws, the steps after it never run. The refresh button stays
                // visible for another try, and only the inactivity interval is restarted.
                LogoutTimer.Stop();
                LogoutTimer.Start();
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }



        /// <summary>
        /// Back pops one page, while Home and Cancel pop to the root. Each of them stops the
        /// inactivity timer first.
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
