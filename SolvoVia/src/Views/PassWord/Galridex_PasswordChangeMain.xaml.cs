/*
 * Shows a password-change screen for the signed-in customer and guards it with a one-shot session
 * timer. The timer starts at construction and on each appearance. It stops whenever the user
 * navigates away or submits, and restarts after any rejected or failed submission; if it fires,
 * the login page becomes the navigation root. Submission checks the old password against the
 * stored MD5 hash, then the retyped match, then complexity. It then hands a change-profile token
 * and the new password's MD5 hash to the token page, which replaces this page in the stack.
 */
using SolvoVia.Helper;
using System;
using System.Linq;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SolvoVia.Views.PassWord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_PasswordChangeMain : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Fires once per Start, since AutoReset is false; Interval is in milliseconds.
        /// </summary>
        Timer LogoutTimer = new Timer();
        public Galridex_PasswordChangeMain()
        {
            InitializeComponent();
            Appearing += Galridex_PasswordChangeMain_Appearing;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            // The avatar is read from a cache file named after the hashed device ID with a .jpg
            // extension.
            var path = System.IO.Path.Combine(FileSystem.CacheDirectory, Settings.HashDeviceID + ".jpg");

            Avv_User.ImageSource = path;

            Lbl_CustomerName.Text = Settings.CustomerName;
            
            Lbl_CustomerID.Text = Settings.CustomerCode.ToString();
        }

        /// <summary>
        /// Accepts 8 to 14 characters with at least one uppercase and one lowercase letter and no
        /// space; "Abcdefgh" passes, "abcdefgh" fails for lacking an uppercase letter, and null
        /// fails.
        /// </summary>
        public bool CheckPasswordComplexity(string passwd)
        {
            bool isValid = true;
            //check password legth
            if (passwd == null || passwd.Length < 8 || passwd.Length > 14)
                return false;

            //check uppercase
            if (!passwd.Any(char.IsUpper))
                return false;
            //check lowercase
            if (!passwd.Any(char.IsLower))
                return false;

            if (passwd.Contains(" "))
                return false;
            return isValid;
        }


        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            
            // Returning false lets the default back navigation proceed once the timer is stopped.
            return false;
        }

        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so navigation is marshalled to the main
            // thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                var LogIn = new Galridex_LoginPage();
                // Inserting the login page before the current root and then popping to root leaves
                // the login page as the only page.
                Navigation.InsertPageBefore(LogIn, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }
        private void Galridex_PasswordChangeMain_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }
        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            // Stopped while validating and calling the service; each early return below restarts
            // it so the session can still expire.
            LogoutTimer.Stop();
            try
            {
                GalridexWBS wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);

                //check if old password is correct
                if (Settings.Password != UserUtility.GenerateMD5(OldPasswordEntry.Text))
                {
                    LA_Error.IsVisible = true;
                    LA_Error.Text = "کلمه عبور فعلی صحیح نمی باشد";
                    LogoutTimer.Start();
                    return;
                }
                //check if retyped new password is equal to new password
                if (NewPasswordEntry.Text != NewPasswordRetypeEntry.Text)
                {
                    LA_Error.IsVisible = true;
                    LA_Error.Text = "کلمه عبور وارد شده تطابق ندارد";
                    LogoutTimer.Start();
                    return;
                }
                //check new password complexity
                if (!CheckPasswordComplexity(NewPasswordRetypeEntry.Text))
                {
                    LA_Error.IsVisible = true;
                    LA_Error.Text = "کلمه عبور  می بایست شامل یک حرف بزرگ ، کوچک ،  و طول آن حداقل  8 کاراکتر باشد";
                    LogoutTimer.Start();
                    return;
                }
                Galridex_PasswordChangeToken tokenPage = new Galridex_PasswordChangeToken(wbs.GetChangeProfileToken(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode), UserUtility.GenerateMD5(NewPasswordEntry.Text));
                // Inserting the token page before this one and popping replaces this page, so
                // going back from the token page skips this form.
                Navigation.InsertPageBefore(tokenPage, this);
                await Navigation.PopAsync(true);
            }
            catch
            {
                // Any failure, including one from the token service, restarts the timer before
                // showing a generic alert.
                LogoutTimer.Start();
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            // The pop isn't awaited; the timer is stopped first so it cannot fire while navigating
            // away.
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
