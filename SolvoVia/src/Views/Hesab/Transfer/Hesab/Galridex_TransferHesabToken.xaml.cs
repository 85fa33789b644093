/*
 * Runs the step that confirms a transfer from a source hesab to a destination. It shows the
 * transfer details, counts down two minutes for entering a token, fills the token in from a
 * matching SMS, and submits on a background thread. Two System.Timers timers share the page.
 * TokenTimer ticks each second and, at zero, swaps the submit button for a refresh button.
 * LogoutTimer fires once after Config.SessionTimeOut and replaces the stack with a new login page,
 * while refresh fetches a new TransferToken and restarts the countdown.
 */
using SolvoVia.Events;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DNTPersianUtils.Core;
using System.Timers;
using Syncfusion.XForms.PopupLayout;


namespace SolvoVia.Views.Hesab.Transfer.Hesab
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferHesabToken : FormsControls.Base.AnimationPage
    {
        private HesabSourceViewModel HesabSourcemodel;
        private System.Timers.Timer TokenTimer;
        /// <summary>
        /// TokenInitTime is set to 120 in the constructor, and TokenRemainTime counts down from it
        /// one step per TokenTimer tick.
        /// </summary>
        private int TokenInitTime;  //seconds
        private int TokenRemainTime;   //seconds
        private string DestinationName;
        private long HesabDestination;
        private long Price;
        private string Description;
        private TransferToken TransferTokenObject;
        /// <summary>
        /// All numbers are formatted with this culture, so digits and grouping do not follow the
        /// device culture.
        /// </summary>
        CultureInfo englishUSCulture = new CultureInfo("en-US");

        System.Timers.Timer LogoutTimer = new System.Timers.Timer();

        public Galridex_TransferHesabToken(HesabSourceViewModel Source, string DestinationName, long HesabDestination, long Price, string Description, TransferToken TransferTokenObject)
        {
            InitializeComponent();
            this.Appearing += Galridex_TransferHesabToken_Appearing;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            // AutoReset false makes the timer fire once per Start rather than repeatedly.
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            // The subscription stays until a matching SMS yields digits; the handler then removes
            // itself.
            GlobalEvents.OnSMSReceived += GlobalEvents_OnSMSReceived;
            HesabSourcemodel = Source;
            this.DestinationName = DestinationName;
            this.HesabDestination = HesabDestination;
            this.Price = Price;
            this.Description = Description;
            this.TransferTokenObject = TransferTokenObject;
            Lbl_Description.Text = Description;
            Lbl_Destination.Text = HesabDestination.ToString();
            Lbl_DestinationName.Text = DestinationName;
            // For a Price of 125000 this shows "125,000", and the Persian words below are built
            // from 12500 followed by the currency label.
            Lbl_Price.Text = Price.ToString("n0", englishUSCulture);
            Lbl_PriceFA.Text = (Price / 10).NumberToText(Language.Persian) + " تومان ";
            CurentHesabView.BindingContext = HesabSourcemodel;

            TokenTimer = new System.Timers.Timer();
            TokenTimer.Interval = 1000;
            TokenInitTime = 120;
            TokenRemainTime = TokenInitTime;
            // Shows minutes and seconds with two digits each, so 120 gives "02:00" and 75 gives
            // "01:15".
            GagTimer.Value = ((TokenRemainTime / 60).ToString("D2", englishUSCulture)) + ":" + ((TokenRemainTime % 60).ToString("D2", englishUSCulture));
            TokenTimer.Elapsed += TokenTimer_Elapsed;
            TokenTimer.Start();

            try
            {
                // Result blocks the constructor until the permission check completes.
                var status = CrossPermissions.Current.CheckPermissionStatusAsync<SmsPermission>().Result;

                if (status != PermissionStatus.Granted)
                {
                    if (CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location).Result)
                    {
                        DisplayAlert("دسترسی پیامک", "برای دریافت خودکار نیاز به دسترسی به پیامک وجود دارد", "بستن");
                    }

                    // The request is not awaited, so the page finishes building while the prompt
                    // is shown.
                    CrossPermissions.Current.RequestPermissionAsync<SmsPermission>();
                }
            }
            catch (Exception)
            {
                DisplayAlert("خطا", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation go ahead once the logout timer is
            // stopped.
            return false;
        }

        void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Galridex_LoginPage homePage = new Galridex_LoginPage();
                // Putting the login page before the current root and then popping to root leaves
                // the login page as the only page.
                Navigation.InsertPageBefore(homePage, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });

        }

        private void Galridex_TransferHesabToken_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }

        private async void TokenTimer_Elapsed(object sender, ElapsedEventArgs e)
        {

            try
            {
                // Elapsed is raised on a pool thread, so the decrement and every UI change are
                // posted to the main thread.
                MainThread.BeginInvokeOnMainThread(async () =>
                {

                    TokenRemainTime--;
                    GagTimer.Value = ((TokenRemainTime / 60).ToString("D2", englishUSCulture)) + ":" + ((TokenRemainTime % 60).ToString("D2", englishUSCulture));



                    // At zero the entry is locked and only the refresh button is offered, until
                    // Btn_Refresh_Clicked resets the countdown.
                    if (TokenRemainTime == 0)
                    {
                        TokenTimer.Stop();
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            TokenEntry.IsReadOnly = true;
                            Btn_Submit.IsVisible = false;
                            Btn_Refresh.IsVisible = true;
                            GagTimer.IsVisible = false;

                        });
                    }
                });

            }
            catch (Exception ex)
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        private void GlobalEvents_OnSMSReceived(object sender, SMSEventArgs e)
        {
            try
            {
                // SenderNumber holds a comma separated list, and a message is accepted when its
                // phone number contains any entry.
                var SenderNumberList = Settings.SenderNumber.Split(',');
                for (int i = 0; i < SenderNumberList.Length; i++)
                {
                    if (e.PhoneNumber.Contains(SenderNumberList[i]) == true)
                    {
                        Regex r = new Regex("[0-9]+");
                        // Takes the first run of digits, so "code 4821 valid" puts "4821" in the
                        // entry. A message with no digits leaves the entry unchanged and keeps the
                        // handler subscribed.
                        Match m = r.Match(e.Message);
                        if (m.Success == true)
                        {
                            TokenEntry.Text = m.Value;
                            // Unsubscribing stops later messages from overwriting a token already
                            // filled in.
                            GlobalEvents.OnSMSReceived -= GlobalEvents_OnSMSReceived;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

            }
        }

        private void Btn_Refresh_Clicked(object sender, EventArgs e)
        {
            // Stop then Start restarts the session countdown from its full interval.
            LogoutTimer.Stop();
            LogoutTimer.Start();
            try
            {
                LA_Error.IsVisible = false;
                var wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // Resubscribes because the handler removes itself after filling in a token.
                GlobalEvents.OnSMSReceived += GlobalEvents_OnSMSReceived;
                // The call runs synchronously on the UI thread and replaces TransferTokenObject.
                // If it throws, the page stays in its expired state and only the alert is shown.
                TransferTokenObject = wbs.GetTransferToken(Settings.Username, Settings.Password, Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture), (short)HesabSourcemodel.CurrentHesab.HesabType, (long)Price, HesabDestination.ToString(englishUSCulture), false, Guid.Empty, Guid.Parse("00000000-0000-0000-0000-000000000000"), "");
                TokenRemainTime = TokenInitTime;
                TokenEntry.IsReadOnly = false;
                Btn_Refresh.IsVisible = false;
                GagTimer.Value = ((TokenRemainTime / 60).ToString("D2", englishUSCulture)) + ":" + ((TokenRemainTime % 60).ToString("D2", englishUSCulture));
                GagTimer.IsVisible = true;
                Btn_Submit.IsVisible = true;
                TokenTimer.Start();

            }
            catch (Exception ex)
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            // Disabling the button stops repeat taps while the request is running. It is enabled
            // again once the request has answered.
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            // The submit work runs on a separate thread, so the tap handler returns at once while
            // the indicator stays visible.
            var delForStart = new Thread(async () =>
            {

                Btn_Submit_ClickedAsync(sender, e);



            });
            delForStart.Start();
        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            // The back, home and cancel handlers stop the logout timer first, so it does not
            // navigate after the page is left.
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
