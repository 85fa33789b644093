// What btn_Submit_Clicked reads and its pieces lack: the source account, the session timer and the
// lookup that fills OfferPrice (Offer_Price_For_LoanPayment for the typed loan number).
using System;
using System.Globalization;
using System.Threading;
using System.Timers;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using Xamarin.Essentials;
using Timer = System.Timers.Timer;

namespace SolvoVia.Views.Loan
{
    public partial class Galridex_InstallmentPaymentForOthersMain
    {
        /// <summary>
        /// Lets the user pay an installment on a loan found by its number, from one of their own
        /// accounts. InitPage binds the first cached account, starts the one-shot session timer and
        /// disables submit. Btn_Loan_Clicked checks the typed loan number and looks it up with
        /// Offer_Price_For_LoanPayment on a background thread; it stores the answer in OfferPrice,
        /// fills PriceEntry with OfferPricePayment and enables submit only for a positive LoanID.
        /// The remaining handlers count edits as activity for the session timer, show the amount in
        /// Persian words and navigate.
        /// </summary>
        Offer_Price_For_Loan OfferPrice = new Offer_Price_For_Loan();
        HesabSourceViewModel HesabSourcemodel = new HesabSourceViewModel();
        GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
        CultureInfo englishUSCulture = new CultureInfo("en-US");
        Timer LogoutTimer = new Timer();

        void InitPage()
        {
            Appearing += (sender, e) => LogoutTimer.Start();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            PriceEntry.Culture = englishUSCulture;
            if (!StaticModels.IsHesabBinded)
                StaticModels.BindHesab();
            // Always index 0, the first cached account.
            HesabSourcemodel.CurrentHesab = StaticModels.Hesabsource[0];
            CurentHesabView.BindingContext = HesabSourcemodel;
            // Paying needs OfferPrice.LoanID, so the button waits for a valid loan number.
            Btn_Submit.IsEnabled = false;
        }

        private void Btn_Loan_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            LA_Error.IsVisible = false;
            // Submit is disabled before the lookup so an amount from an earlier loan number cannot
            // be paid while a new one is checked or after it fails.
            Btn_Submit.IsEnabled = false;
            // NumberStyles.None accepts digits only: 00123 parses as 123, while -5, a leading
            // space, 1,234 or an empty entry show the error without calling the service.
            if (!long.TryParse(LoanEntry.Text, NumberStyles.None, englishUSCulture, out long LoanID))
            {
                LA_Error.Text = "شماره وام صحیح نمی باشد";
                LA_Error.IsVisible = true;
                return;
            }
            Thread ShowVamPrice = new Thread(() =>
            {
                try
                {
                    var Offer = galridexWBS.Offer_Price_For_LoanPayment(Settings.Username, Settings.Password, Settings.HashDeviceID, LoanID);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // OfferPrice is replaced on the main thread even when the lookup returns
                        // LoanID 0 or less, so a failed lookup also replaces the earlier loan's
                        // data.
                        OfferPrice = Offer;
                        if (OfferPrice.LoanID > 0)
                        {
                            PriceEntry.Value = OfferPrice.OfferPricePayment;
                            Btn_Submit.IsEnabled = true;
                        }
                        else
                        {
                            LA_Error.Text = "شماره وام صحیح نمی باشد";
                            LA_Error.IsVisible = true;
                        }
                    });
                }
                catch
                {
                    // After an exception submit stays disabled until a later lookup succeeds.
                    MainThread.BeginInvokeOnMainThread(() => DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن"));
                }
            });
            ShowVamPrice.Start();
        }

        private async void Btn_Hesab_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            try
            {
                Btn_Hesab.IsEnabled = false;
                // The selector gets the same HesabSourcemodel that CurentHesabView shows.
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
            // Rials become tomans by integer division: 250000 gives the words for 25000 tomans,
            // and 9 or less leaves the label empty.
            long toman = e.Value == null ? 0 : Convert.ToInt64(e.Value, englishUSCulture) / 10;
            LA_PersianPrice.Text = toman > 0 ? HumanReadableInteger.NumberToText(toman, Language.Persian) + " تومان " : "";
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
                // The login page becomes the new root and every page above it is popped.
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
