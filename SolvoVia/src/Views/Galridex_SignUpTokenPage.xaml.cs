/*
 * Sign-up verification-code page: a one-second timer counts down from 120 seconds, shows the
 * remaining time as mm:ss and pops the page when it reaches zero. It also listens for the global
 * SMS event, and when a message comes from one of the registration's sender numbers it copies the
 * first run of digits into the token entry and unsubscribes. The constructor passes the
 * registration response to the view model, starts the countdown and checks or requests SMS
 * permission. Appearing and Disappearing pause and resume the countdown.
 */
using System;
using System.Timers;
using SolvoVia.Events;
using SolvoVia.ViewModels;
using FormsControls.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_SignUpTokenPage : AnimationPage
    {
        MobileRegisterationResponse mobileRegisteration;
        /// <summary>
        /// Elapsed fires off the UI thread, so each tick's work is marshalled to the main thread in
        /// TokenTimer_Elapsed.
        /// </summary>
        private System.Timers.Timer TokenTimer;
        private int TokenInitTime;
        private int TokenRemainTime;
        public Galridex_SignUpTokenPage(MobileRegisterationResponse MobileReg)
        {
            InitializeComponent();
            Appearing += MainPage_Appearing;
            // Stopping here halts ticks while the page is hidden; MainPage_Appearing restarts the
            // timer only if time remains.
            Disappearing += (s, args) => TokenTimer.Stop();
            try
            {
                GlobalEvents.OnSMSReceived += GlobalEvents_OnSMSReceived;

            }
            catch
            {

                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

            }
            mobileRegisteration = MobileReg;
            TokenTimer = new System.Timers.Timer();
            TokenTimer.Interval = 1000;
            TokenInitTime = 120;
            TokenRemainTime = TokenInitTime;
            // D2 pads each part to two digits, so 120 shows as 02:00 and 75 shows as 01:15.
            GagTimer.Value = (TokenRemainTime / 60).ToString("D2") + ":" + (TokenRemainTime % 60).ToString("D2");
            TokenTimer.Elapsed += TokenTimer_Elapsed;

            (BindingContext as Galridex_SignUpTokenPageViewModel).MobileRegisteration = mobileRegisteration;
            TokenTimer.Start();

            popupLayout.PopupView.ShowHeader = false;
            popupLayout.PopupView.ShowCloseButton = false;
            popupLayout.PopupView.ShowCloseButton = true;
            try
            {
                // Result blocks the constructor until the permission status is known.
                var status = Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.SmsPermission>().Result;

                if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    var res = Plugin.Permissions.CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Location).Result;

                    if (res == true)
                    {
                        DisplayAlert("دسترسی پیامک","برای دریافت خودکار نیاز به دسترسی به پیامک وجود دارد", "بستن");
                    }

                    // The request is not awaited and its result is not read here.
                    Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.SmsPermission>();
                }

            }
            catch
            {
                DisplayAlert("خطا", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }
        private async void MainPage_Appearing(object sender, EventArgs e)
        {
            // Once the countdown has hit zero the timer is not restarted, because the page has
            // already been popped.
            if (TokenRemainTime > 0)
                TokenTimer.Start();

        }
        private void GlobalEvents_OnSMSReceived(object sender, SMSEventArgs e)
        {
            try
            {
                // SMSSenderNumber is treated as a comma-separated list, and a message matches when
                // its PhoneNumber contains any entry as a substring.
                var s = mobileRegisteration.SMSSenderNumber.Split(',');
                for (int i = 0; i < s.Length; i++)
                {
                    if (e.PhoneNumber.Contains(s[i]))
                    {
                        // Takes the first contiguous digit run, so "Code 4821 expires" yields
                        // 4821.
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[0-9]+");
                        var match = r.Match(e.Message);
                        if (match.Success)
                        {
                            TokenEntry.Text = match.Value;

                            // Unsubscribing after the first match keeps later messages from
                            // overwriting the entry. A matching sender with no digits leaves the
                            // handler subscribed.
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

        private async void TokenTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // Guards against ticks already queued to the main thread after the count
                    // reached zero.
                    if (TokenRemainTime <= 0)
                        return;
                    TokenRemainTime--;
                    GagTimer.Value = (TokenRemainTime / 60).ToString("D2") + ":" + (TokenRemainTime % 60).ToString("D2");
                    // The check runs on the UI thread right after the decrement, so it sees
                    // that tick's value.
                    if (TokenRemainTime == 0)
                    {
                        // The timer stops before the pop, so no further ticks run during
                        // navigation.
                        TokenTimer.Stop();

                        await Navigation.PopAsync(true);

                    }
                });

            }
            catch
            {

                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

            }

        }

        private void Btn_Update_Clicked(object sender, EventArgs e)
        {
            popupLayout.IsOpen = false;
        }
    }
}
