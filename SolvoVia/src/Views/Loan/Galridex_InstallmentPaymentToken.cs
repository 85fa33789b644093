using SolvoVia.Events;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using SolvoVia.ViewModels.Loan;
using DNTPersianUtils.Core;
using FormsControls.Base;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static SolvoVia.Helper.Settings;

namespace SolvoVia.Views.Loan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_InstallmentPaymentToken : AnimationPage
    {
        VamDestinationViewModel VamDestinationmodel;
        HesabSourceViewModel HesabSourcemodel;
        System.Timers.Timer TokenTimer;
        int TokenInitTime;
        int TokenRemainTime;
        long Price;
        long LoanCostumerCode;
        TransferToken TransferTokenObject;
        CultureInfo englishUSCulture = new CultureInfo("en-US");
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        public Galridex_InstallmentPaymentToken(HesabSourceViewModel Source, VamDestinationViewModel Destination, long Price, TransferToken TransferTokenObject, long _LoanCostumerCode)
        {
            InitializeComponent();
            this.LoanCostumerCode = _LoanCostumerCode;
            Appearing += Galridex_InstallmentPaymentToken_Appearing;

            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            SolvoVia.Events.GlobalEvents.OnSMSReceived += GlobalEvents_OnSMSReceived;
            HesabSourcemodel = Source;
            this.VamDestinationmodel = Destination;
            CurentVamView.BindingContext = VamDestinationmodel;
            this.Price = Price;
            this.TransferTokenObject = TransferTokenObject;
            Lbl_Price.Text = Price.ToString("n0");
            Lbl_PriceFA.Text = HumanReadableInteger.NumberToText(Price / 10, Language.Persian) + " تومان ";
            Lbl_Source.Text = HesabSourcemodel.CurrentHesab.hesabID.ToString();
            TokenTimer = new System.Timers.Timer();
            TokenTimer.Interval = 1000;
            TokenInitTime = 120;
            TokenRemainTime = TokenInitTime;
            GagTimer.Value = (TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture);
            TokenTimer.Elapsed += TokenTimer_Elapsed;
            TokenTimer.Start();
            try
            {
                if (CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.SmsPermission>().Result != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    if (CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Sms).Result)
                    {
                        DisplayAlert("دسترسی پیامک", "برای دریافت خودکار نیاز به دسترسی به پیامک وجود دارد", "بستن");
                    }
                    CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.SmsPermission>();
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
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Galridex_LoginPage page = new Galridex_LoginPage();
                Navigation.InsertPageBefore(page, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
                return;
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
                    GagTimer.Value = (TokenRemainTime / 60).ToString("D2", englishUSCulture) + ":" + (TokenRemainTime % 60).ToString("D2", englishUSCulture);
                    if (TokenRemainTime == 0)
                    {
                        TokenTimer.Stop();
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            TokenEntry.IsReadOnly = true;
                            Btn_Refresh.IsVisible = true;
                            Btn_Submit.IsVisible = false;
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
                var Senders = SenderNumber.Split(',');
                for (int i = 0; i < Senders.Length; i++)
                {
                    if (e.PhoneNumber.Contains(Senders[i]))
                    {
                        Regex r = new Regex("[0-9]+");
                        var x = r.Match(e.Message);
                        if (x.Success)
                        {
                            TokenEntry.Text = x.Value;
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
                GalridexWBS Service = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                SolvoVia.Events.GlobalEvents.OnSMSReceived += GlobalEvents_OnSMSReceived;
                TransferTokenObject = Service.GetTransferToken(SolvoVia.Helper.Settings.Username,
                     SolvoVia.Helper.Settings.Password,
                    SolvoVia.Helper.Settings.HashDeviceID,
                     HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture),
                     (short)HesabSourcemodel.CurrentHesab.HesabType,
                     Price,
                     VamDestinationmodel.CurrentVam.VamID.ToString(englishUSCulture), false, Guid.Empty, Guid.Parse("E9B8084F-E590-4F34-8F43-7EBE0885CF3F"), "");
                TokenRemainTime = TokenInitTime;
                TokenEntry.IsReadOnly = false;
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
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            Thread th = new Thread(SubmitPayment);
            th.Start();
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
