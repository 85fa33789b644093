using SolvoVia.Controls;
using SolvoVia.Events;
using SolvoVia.Helper;
using SolvoVia.ViewModels.Loan;
using DNTPersianUtils.Core;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Syncfusion.SfGauge.XForms;
using System;

using System.Globalization;
using System.Threading;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Timer = System.Timers.Timer;

namespace SolvoVia.Views.IPG
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_IPGInstallmentPaymentToken : FormsControls.Base.AnimationPage
    {
        readonly CultureInfo englishUSCulture = new CultureInfo("en-US");
        private Timer LogoutTimer = new Timer();
        Ipg CurrentIPG = new Ipg();
        VamDestinationViewModel VamDestinationmodel;

        Timer TokenTimer;
        int TokenInitTime;
        int TokenRemainTime;
        readonly long Price;
        readonly long LoanCostumerCode;
        TransferToken TransferTokenObject;
        public Galridex_IPGInstallmentPaymentToken(VamDestinationViewModel Destination, long Price, TransferToken TransferTokenObject
            ,long _LoanCostumerCode, Ipg _CurrentIPG)
        {

            InitializeComponent();
            CurrentIPG = _CurrentIPG;
            LoanCostumerCode = _LoanCostumerCode;

            Appearing += Galridex_InstallmentPaymentToken_Appearing;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            GlobalEvents.OnSMSReceived += GlobalEvents_OnSMSReceived;

            VamDestinationmodel = Destination;

            CurentVamView.BindingContext = VamDestinationmodel;

            this.Price = Price;
            this.TransferTokenObject = TransferTokenObject;
            Lbl_Price.Text = Price.ToString("n0");
            Lbl_PriceFA.Text = HumanReadableInteger.NumberToText(Price / 10, Language.Persian) + " تومان ";


            TokenTimer = new Timer();
            TokenTimer.Interval = 1000;

            TokenInitTime = 120;
            TokenRemainTime = TokenInitTime;

            GagTimer.Value = ((TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture)).ToString();

            TokenTimer.Elapsed += TokenTimer_Elapsed;

            TokenTimer.Start();

            try
            {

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
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }
        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {

            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                var rootPage = new Galridex_LoginPage();

                Navigation.InsertPageBefore(rootPage, Navigation.NavigationStack[0]);

                await Navigation.PopToRootAsync();
            });
        }
        private void Galridex_InstallmentPaymentToken_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();

        }
        private async void TokenTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    TokenRemainTime--;
                    GagTimer.Value = ((TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture)).ToString();

                    if (TokenRemainTime == 0)
                    {
                        TokenTimer.Stop();
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            TokenEntry.IsReadOnly = true;
                            Btn_Refresh.IsVisible = true;
                            Btn_Submit.IsVisible = false;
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
        void GlobalEvents_OnSMSReceived(object sender, SMSEventArgs e)
        {
            try
            {
                var digits = Settings.SenderNumber.Split(',');

                for (int i = 0; i < digits.Length; i++)
                {
                    if (e.PhoneNumber.Contains(digits[i]))
                    {
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[0-9]+");
                        System.Text.RegularExpressions.Match m = r.Match(e.Message);

                        if (m.Success)
                        {
                            TokenEntry.Text = m.Value;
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
                LogoutTimer.Stop();
                LogoutTimer.Start();

                LA_Error.IsVisible = false;

                var Galridex = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);

                GlobalEvents.OnSMSReceived += GlobalEvents_OnSMSReceived;

                TransferTokenObject = Galridex.GetTransferToken(Settings.Username, Settings.Password, Settings.HashDeviceID,
                    VamDestinationmodel.CurrentVam.VamID.ToString(englishUSCulture), 0, Price,
                    VamDestinationmodel.CurrentVam.VamID.ToString(englishUSCulture), false, Guid.Empty, Guid.Parse("645C8FCF-818B-498F-82B9-E6035F9EAC10"), "");

                TokenRemainTime = TokenInitTime;

                TokenEntry.IsReadOnly = false;

                Btn_Refresh.IsVisible = false;

                GagTimer.Value = ((TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture)).ToString();

                GagTimer.IsVisible = true;

                Btn_Submit.IsVisible = true;

                TokenTimer.Start();

            }
            catch
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

            }
        }
        async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();

            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            Thread newthread = new Thread(new ThreadStart(async () =>
            {

                try
                {
                    if (string.IsNullOrEmpty(TokenEntry.Text))
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {

                            LA_Error.IsVisible = true;
                            LA_Error.Text = "رمز یکبارمصرف را وارد نمایید";

                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                        });
                        return;
                    }
                    if (TransferTokenObject.Token.Trim() == TokenEntry.Text.Trim())
                    {
                        LogoutTimer.Stop();
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                         await Browser.OpenAsync(Config.PaymetURl + "/ipg/pay/" + TransferTokenObject.RequestCode.ToString());
                        LA_Error.IsVisible = false;

                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                        });
                    }
                    else
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = "رمز یکبارمصرف اشتباه است";


                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;

                        });

                    }
                }
                catch
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {


                        LogoutTimer.Stop();
                        LogoutTimer.Start();

                        await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;

                    });


                }
            }));

            newthread.Start();
        }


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
