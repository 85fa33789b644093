// The page Galridex_MainPage opens with the selected account's index; its pieces hold only the
// templates. Deposit to an account through the gateway, as the installment page pays through it:
// account, amount and gateway, IPGPaymentType 9052E744, GetTransferToken, then the gateway page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Timer = System.Timers.Timer;

namespace SolvoVia.Views.IPG
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_IPGHesab
    {
        /// <summary>
        /// Lets the user deposit into one of their accounts through an online payment gateway. The
        /// constructor binds the chosen cached account and loads the gateway list on a background
        /// thread, preselecting the one marked AutoSelect, and IPGList_ItemSelected keeps
        /// CurrentIPG in step with the list. Submitting checks the amount against the gateway's
        /// limits, records the payment type in Settings, asks GetTransferToken for a request code
        /// and opens the gateway's pay page in the system browser. A one-shot LogoutTimer ends the
        /// session by putting the login page at the root of the stack.
        /// </summary>
        HesabSourceViewModel HesabSourcemodel = new HesabSourceViewModel();
        List<Ipg> ipgLists = new List<Ipg>();
        Ipg CurrentIPG;
        System.Globalization.CultureInfo englishUSCulture = new System.Globalization.CultureInfo("en-US");
        Timer LogoutTimer = new Timer();

        /// <summary>
        /// selected is an index into StaticModels.Hesabsource; a negative value such as -1 is
        /// clamped to 0, the first account.
        /// </summary>
        public Galridex_IPGHesab(int selected)
        {
            InitializeComponent();
            Appearing += (sender, e) => LogoutTimer.Start();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            // With AutoReset false the timer fires once per Start, so each Stop and Start pair
            // restarts the full Config.SessionTimeOut interval.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            PriceEntry.Culture = englishUSCulture;
            if (!StaticModels.IsHesabBinded)
                StaticModels.BindHesab();
            HesabSourcemodel.CurrentHesab = StaticModels.Hesabsource[Math.Max(selected, 0)];
            CurentHesabView.BindingContext = HesabSourcemodel;
            IPGList.ItemTemplate = new DataTemplate(new HesabItemTemplate().LoadDataTemplate);

            Thread thrd = new Thread(() =>
            {
                try
                {
                    GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    ipgLists = galridexWBS.GetIPG(Settings.Username, Settings.Password, Settings.HashDeviceID);
                    // FirstOrDefault leaves CurrentIPG null when no gateway has AutoSelect set,
                    // until the user picks one from the list.
                    CurrentIPG = ipgLists.Where(x => x.AutoSelect == true).FirstOrDefault();
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        IPGList.ItemsSource = ipgLists;
                        IPGList.SelectedItem = CurrentIPG;
                        if (ipgLists.Count == 0)
                        {
                            LA_Error.Text = "درگاه فعالی برای واریز به حساب تعریف نشده است";
                            LA_Error.IsVisible = true;
                        }
                    });
                }
                catch
                {
                    MainThread.BeginInvokeOnMainThread(() => DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن"));
                }
            });
            thrd.Start();
        }

        private void IPGList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            CurrentIPG = (Ipg)e.SelectedItem;
        }

        private void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LA_Error.IsVisible = false;
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            Thread thrd = new Thread(SubmitPayment);
            thrd.Start();
        }

        /// <summary>
        /// Runs on the thread started by Btn_Submit_Clicked; every path ends by resetting the
        /// submit button on the main thread, through ShowError, the success callback or the catch.
        /// </summary>
        private void SubmitPayment()
        {
            try
            {
                // A cleared entry counts as 0. With a maximum of 500000, an entry of 600000 shows
                // the maximum message and nothing is sent. If CurrentIPG is null, reading its
                // limits throws and the catch shows the generic alert.
                long Price = PriceEntry.Value == null ? 0 : Convert.ToInt64(PriceEntry.Value, englishUSCulture);
                if (Price > CurrentIPG.MaxPriceTransfer.Value)
                {
                    ShowError(" حداکثر مبلغ برای این درگاه  " + CurrentIPG.MaxPriceTransfer.Value.ToString() + "ریال می باشد");
                    return;
                }
                if (Price < CurrentIPG.MinPriceTransfer.Value)
                {
                    ShowError(" حداقل مبلغ برای این درگاه  " + CurrentIPG.MinPriceTransfer.Value.ToString() + "ریال می باشد");
                    return;
                }
                // App.OnAppLinkRequestReceived reads this to open Galridex_IPGHesabConfirm on return.
                Settings.IPGPaymentType = Guid.Parse("9052E744-471E-4CC4-8D77-8AB1C678F16B");
                GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                string HesabID = HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture);
                // The account ID goes in as both source and destination, together with the
                // selected gateway's UidIpg; an empty Token means no request was created and the
                // browser is not opened.
                TransferToken transferToken = galridexWBS.GetTransferToken(Settings.Username, Settings.Password, Settings.HashDeviceID, HesabID, (short)HesabSourcemodel.CurrentHesab.HesabType, Price, HesabID, false, CurrentIPG.UidIpg, Guid.Parse("9052E744-471E-4CC4-8D77-8AB1C678F16B"), string.Empty);
                if (string.IsNullOrEmpty(transferToken.Token))
                {
                    ShowError("خطای سیستمی : دوباره تلاش کنید");
                    return;
                }
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    ResetSubmit();
                    // The pay page is addressed by the returned RequestCode under
                    // Config.PaymetURl; the button is reset first so the form is usable again when
                    // the user comes back.
                    await Browser.OpenAsync(Config.PaymetURl + "/ipg/pay/" + transferToken.RequestCode.ToString(), BrowserLaunchMode.SystemPreferred);
                });
            }
            catch
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // Only the catch path restarts the session timer here; after ShowError or a
                    // successful launch it stays stopped until the page's Appearing event starts
                    // it.
                    LogoutTimer.Start();
                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    ResetSubmit();
                });
            }
        }

        private void ShowError(string Message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                LA_Error.Text = Message;
                LA_Error.IsVisible = true;
                ResetSubmit();
            });
        }

        private void ResetSubmit()
        {
            Btn_SubmitIndicator.IsVisible = false;
            Btn_SubmitIndicator.IsBusy = false;
            Btn_Submit.IsEnabled = true;
            Btn_SubmitLabel.IsVisible = true;
        }

        private async void Btn_Hesab_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            try
            {
                Btn_Hesab.IsEnabled = false;
                // PushModalAsync completes once the selector is shown, so the button is re-enabled
                // then; the selector receives HesabSourcemodel, the same object CurentHesabView is
                // bound to.
                await Navigation.PushModalAsync(new Galridex_HesabSelect(HesabSourcemodel), true);
                Btn_Hesab.IsEnabled = true;
            }
            catch
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                Btn_Hesab.IsEnabled = true;
            }
        }

        private void PriceEntry_ValueChanged(object sender, Syncfusion.SfNumericTextBox.XForms.ValueEventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            // The entry holds rials; integer division by 10 gives tomans, so 125005 shows as the
            // Persian words for 12500, and any value under 10 clears the label.
            long toman = e.Value == null ? 0 : Convert.ToInt64(e.Value, englishUSCulture) / 10;
            LA_PersianPrice.Text = toman > 0 ? HumanReadableInteger.NumberToText(toman, Language.Persian) + " تومان " : "";
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation go ahead, with the timer already
            // stopped so it does not fire after leaving.
            return false;
        }

        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                // Inserting the login page under the current root and popping to root leaves the
                // login page as the only page in the navigation stack.
                Navigation.InsertPageBefore(new Galridex_LoginPage(), Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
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
    }
}
