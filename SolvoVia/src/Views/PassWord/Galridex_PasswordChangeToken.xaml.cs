/*
 * Confirms a password change with a one-time code. The page receives a token object and the new
 * password value, then counts down from 120 seconds. On submit, a background thread compares the
 * typed code with TransferTokenObject.Token and calls UserChangePassword. When the countdown ends,
 * Refresh fetches a new token through GetChangeProfileToken and restarts the count. A separate
 * single-shot LogoutTimer returns to the login page after Config.SessionTimeOut; it is stopped
 * while a submit runs or when the user leaves, and restarted on failure, refresh or reappearance.
 * All UI changes from timer and worker threads go through MainThread.
 */
using System;
using System.Globalization;
using SolvoVia.Helper;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.PassWord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_PasswordChangeToken : FormsControls.Base.AnimationPage
    {
        private System.Timers.Timer TokenTimer;
        private int TokenInitTime;
        private int TokenRemainTime;
        /// <summary>
        /// Comes from the previous page and is replaced by Refresh. SubmitChange checks its Token
        /// and sends its RequestCode.
        /// </summary>
        private TransferToken TransferTokenObject;
        /// <summary>
        /// Sent to UserChangePassword, and written to Settings.Password only after the server
        /// accepts the change.
        /// </summary>
        private string NewMd5Password;
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        /// <summary>
        /// A fixed culture keeps the countdown format the same whatever the device culture is.
        /// </summary>
        private CultureInfo englishUSCulture = new CultureInfo("en-US");

        public Galridex_PasswordChangeToken(TransferToken TransferTokenObject, string NewMd5Password)
        {
            InitializeComponent();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            Appearing += (s, e) => LogoutTimer.Start();
            this.TransferTokenObject = TransferTokenObject;
            this.NewMd5Password = NewMd5Password;
            // The code stays valid for 120 seconds, shown as mm:ss.
            TokenTimer = new System.Timers.Timer(1000);
            TokenInitTime = 120;
            TokenRemainTime = TokenInitTime;
            // Minutes and seconds, each padded to two digits: 120 gives "02:00" and 75 gives
            // "01:15".
            GagTimer.Value = (TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture);
            TokenTimer.Elapsed += TokenTimer_Elapsed;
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

        /// <summary>
        /// Fires once a second. The decrement runs on the main thread, the same thread as
        /// Btn_Refresh_Clicked, which resets the count.
        /// </summary>
        private void TokenTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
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

        private void Btn_Refresh_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // Stopping and then starting the timer restarts the session countdown from the full
            // interval.
            LogoutTimer.Start();
            try
            {
                LA_Error.IsVisible = false;
                GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // If this call throws, the alert is shown and Refresh stays visible, so the user
                // can try again.
                TransferTokenObject = galridexWBS.GetChangeProfileToken(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode);
                // Resets the count to TokenInitTime (120) before the display and the timer
                // restart.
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
            // The entry text is read here on the UI thread, because SubmitChange runs on a worker
            // thread.
            var Code = TokenEntry.Text;
            new System.Threading.Thread(() => SubmitChange(Code)).Start();
        }

        /// <summary>
        /// Each failing path sets Error and falls through to one UI block that shows the error and
        /// re-enables Submit. Only success returns early.
        /// </summary>
        private void SubmitChange(string Code)
        {
            string Error;
            try
            {
                if (string.IsNullOrEmpty(Code))
                    Error = "رمز یکبارمصرف را وارد نمایید";
                else if (TransferTokenObject.Token == null || TransferTokenObject.Token.Trim() != Code.Trim())
                    Error = "رمز یکبارمصرف اشتباه است";
                else
                {
                    GalridexWBS WBSServiceClient = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    if (WBSServiceClient.UserChangePassword(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode, NewMd5Password, Code.Trim(), TransferTokenObject.RequestCode))
                    {
                        // Every later call sends the new password.
                        Settings.Password = NewMd5Password;
                        // Submit stays disabled on success, because the page pops to the root
                        // after the alert.
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            TokenTimer.Stop();
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            await DisplayAlert("", "کلمه عبور با موفقیت تغییر کرد", "بستن");
                            await Navigation.PopToRootAsync();
                        });
                        return;
                    }
                    Error = "تغییر کلمه عبور انجام نشد";
                }
            }
            catch
            {
                Error = "خطای سیستمی لطفا دوباره تلاش کنید";
            }
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Restarts the session timer that was stopped when submit was pressed.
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
            TokenTimer.Stop();
            Navigation.PopAsync();
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            TokenTimer.Stop();
            Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Behaves the same as Home: stops both timers and returns to the root page.
        /// </summary>
        private void Btn_Cancle_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            TokenTimer.Stop();
            Navigation.PopToRootAsync();
        }
    }
}
