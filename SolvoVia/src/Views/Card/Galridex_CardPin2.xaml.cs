/*
 * A page that asks for a one-time code for the selected card and an entered amount. It shows the
 * code's seven digits under a two-minute countdown and lets the user copy or clear it. A
 * single-shot logout timer runs alongside: each user action restarts it, navigating away stops it,
 * and if it fires the user is sent back to a login page. Both timers raise Elapsed off the UI
 * thread, so every UI change they make is marshalled through MainThread.BeginInvokeOnMainThread.
 */
using SolvoVia.ViewModels;
using FormsControls.Base;
using System;
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Card
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_CardPin2 : AnimationPage
    {
        /// <summary>
        /// Single-shot session timer. Calling Stop then Start restarts the countdown from the full
        /// Config.SessionTimeOut, so each handler that does this counts as user activity.
        /// </summary>
        Timer LogoutTimer = new System.Timers.Timer();

        CardSourceViewModel CardSourcemodel = new CardSourceViewModel();
        Timer TokenTimer;
        int TokenInitTime;
        int TokenRemainTime;
        string Otp;
        private readonly CultureInfo englishUSCulture = new CultureInfo("en-US");
        /// <summary>
        /// currentcard is an index into StaticModels.Cardsource. It is used only if the newly
        /// created view model has no current card yet.
        /// </summary>
        public Galridex_CardPin2(int currentcard)
        {
            InitializeComponent();
            popupnotification_OTP.PopupView.ContentTemplate = CreateOtpCopiedTemplate();

            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;

            this.Appearing += Galridex_CardPin2_Appearing;
            LogoutTimer.Start();
            if (CardSourcemodel.CurrentCard == null)
            {
                CardSourcemodel.CurrentCard = StaticModels.Cardsource[currentcard];
            }
            CurentCardView.BindingContext = CardSourcemodel;
            // Its interval is set, and the timer started, only once a code has been received in
            // Btn_Submit_Clicked.
            TokenTimer = new Timer();
            TokenTimer.Elapsed += TokenTimer_Elapsed;
            // Uses the same en-US culture that Btn_Submit_Clicked uses to parse the value, so
            // formatting and parsing agree.
            PriceEntry.Culture = englishUSCulture;
        }
        private void Galridex_CardPin2_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }
        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Galridex_LoginPage LoginPage = new Galridex_LoginPage();
                // The login page is inserted below the current root and then everything is popped
                // to the root. The login page is left as the only page, so the user cannot go back
                // into the session.
                Navigation.InsertPageBefore(LoginPage, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        private async void TokenTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                   {
                       // Runs once per second. For example, starting at 120 the first tick gives
                       // 119, shown as 01:59, and the last tick shows 00:00.
                       TokenRemainTime--;
                       GagTimer.Value = ((TokenRemainTime / 60).ToString("D2", englishUSCulture)) + ":" + ((TokenRemainTime % 60).ToString("D2", englishUSCulture));
                    // When the code expires, the layout returns to the submit state, the same one
                    // Btn_Clear_Clicked restores.
                    if (TokenRemainTime == 0)
                    {
                        TokenTimer.Stop();
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Grd_BtnSubmit.IsVisible = true;
                            Grd_OtpNumbers.IsVisible = false;

                            Btn_Copy.IsVisible = false;
                            Btn_Clear.IsVisible = false;
                            GagTimer.IsVisible = false;
                        });

                    }
                   });

            }
            catch
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                return;
            }
        }

        private void Btn_Hesab_Clicked(object sender, EventArgs e)
        {
            // The session timer is paused while the card-selection modal is in front. The
            // Appearing handler starts it again when this page appears.
            LogoutTimer.Stop();
            try
            {
                Btn_Hesab.IsEnabled = false;
                // The selection page receives this page's view model instance rather than a copy
                // of the card.
                Galridex_CardSelect S = new Galridex_CardSelect(CardSourcemodel);
                // The push is not awaited, so the button is re-enabled as soon as navigation has
                // started.
                Navigation.PushModalAsync(S);
                Btn_Hesab.IsEnabled = true;
            }
            catch
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                Btn_Hesab.IsEnabled = true;
                return;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the platform carry out the normal back navigation.
            return false;
        }

        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            try
            {
                // A null value or a value that cannot be parsed throws, and the catch below shows
                // the generic error alert. Zero is rejected with its own alert before any request
                // is made.
                long price = long.Parse(PriceEntry.Value.ToString(), englishUSCulture);
                if (price == 0)
                { await DisplayAlert("", "مبلغ وارد شده صحیح نمی باشد", "بستن"); return; }
                GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // The code is fetched synchronously with the stored credentials, the device hash,
                // the card number and the amount, which is parsed again the same way.
                Otp = galridexWBS.GetCardOTP2(Helper.Settings.Username, Helper.Settings.Password, Helper.Settings.HashDeviceID, CardSourcemodel.CurrentCard.CardNumber, long.Parse(PriceEntry.Value.ToString(), englishUSCulture));
                if (!string.IsNullOrEmpty(Otp))
                {
                    // Each of the first seven characters goes into its own label. A code shorter
                    // than seven characters throws here and ends in the error alert.
                    Lbl_1.Text = Otp[0].ToString();
                    Lbl_2.Text = Otp[1].ToString();
                    Lbl_3.Text = Otp[2].ToString();
                    Lbl_4.Text = Otp[3].ToString();
                    Lbl_5.Text = Otp[4].ToString();
                    Lbl_6.Text = Otp[5].ToString();
                    Lbl_7.Text = Otp[6].ToString();
                    Grd_BtnSubmit.IsVisible = false;
                    Grd_OtpNumbers.IsVisible = true;
                    GagTimer.IsVisible = true;
                    Btn_Copy.IsVisible = true;
                    Btn_Clear.IsVisible = true;
                    // One-second ticks over 120 seconds. The display starts at 02:00, set directly
                    // before the first tick arrives.
                    TokenTimer.Interval = 1000;
                    TokenInitTime = 120;
                    TokenRemainTime = TokenInitTime;
                    GagTimer.Value = ((TokenRemainTime / 60).ToString("D2", englishUSCulture)) + ":" + ((TokenRemainTime % 60).ToString("D2", englishUSCulture));
                    TokenTimer.Start();
                }

            }
            catch
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                return;
            }
        }

        private async void Btn_Copy_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            try
            {
                // The whole code string is copied, not the per-digit labels.
                await Clipboard.SetTextAsync(Otp);
                popupnotification_OTP.IsOpen = true;
                // A one-shot three-second timer closes the "copied" popup, switching to the main
                // thread to do it.
                Timer tr = new Timer(3000) { AutoReset = false };
                tr.Start();
                tr.Elapsed += (s, en) =>
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        popupnotification_OTP.IsOpen = false;
                    }
                    );
                };
            }
            catch
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                return;
            }
        }

        private void Btn_Clear_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            try
            {
                // Stopping the countdown leaves TokenRemainTime stale. The next successful submit
                // resets it to 120.
                TokenTimer.Stop();
                Grd_BtnSubmit.IsVisible = true;
                Grd_OtpNumbers.IsVisible = false;

                Btn_Copy.IsVisible = false;
                Btn_Clear.IsVisible = false;
                GagTimer.IsVisible = false;
            }
            catch
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                return;
            }

        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // Leaving this page stops the session timer so it cannot fire and redirect from
            // another page.
            Navigation.PopAsync();
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }

        private void PriceEntry_ValueChanged(object sender, Syncfusion.SfNumericTextBox.XForms.ValueEventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            if (!string.IsNullOrWhiteSpace(e.Value?.ToString()))
            {
                // The entered amount is divided by 10 with integer division and then spelled out
                // in Persian words with a toman suffix. For example, 25000 becomes 2500 and 15
                // becomes 1. Values below 10 give 0, which clears the label.
                Int64 relasprice = Convert.ToInt64(e.Value) / 10;
                if (relasprice > 0)
                {
                    LA_PersianPrice.Text = DNTPersianUtils.Core.HumanReadableInteger.NumberToText(relasprice, DNTPersianUtils.Core.Language.Persian) + " تومان ";
                }
                else
                {
                    LA_PersianPrice.Text = "";
                }
            }
            else
            {
                LA_PersianPrice.Text = "";
            }
        }
    }
}
