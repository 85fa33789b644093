/*
 * Drives a loan-installment payment page: it shows the chosen loan and source account, fetches the
 * loan's offered payment amount from the GalridexWBS web service and echoes the amount in Persian
 * words. Blocking work runs on background threads, and every UI change is marshalled back through
 * MainThread. A one-shot timer logs the user out after Config.SessionTimeOut. User activity
 * restarts it, and leaving the page or opening a selector stops it. Choosing a loan in the
 * selector changes VamDestinationmodel.CurrentVam, whose PropertyChanged handler reloads the
 * offered price.
 */
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using SolvoVia.ViewModels.Loan;
using Plugin.DeviceInfo;
using System;
using System.Linq;
using System.Threading;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Timer = System.Timers.Timer;

namespace SolvoVia.Views.Loan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_InstallmentPaymentMain : FormsControls.Base.AnimationPage
    {
        Offer_Price_For_Loan OfferPrice = new Offer_Price_For_Loan();
        VamDestinationViewModel VamDestinationmodel = new VamDestinationViewModel();
        HesabSourceViewModel HesabSourcemodel = new HesabSourceViewModel();
        System.Globalization.CultureInfo englishUSCulture = new System.Globalization.CultureInfo("en-US");
        Timer LogoutTimer = new Timer();
        GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
        public Galridex_InstallmentPaymentMain(long selected)
        {
            InitializeComponent();
            this.Appearing += Galridex_InstallmentPaymentMain_Appearing;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            // With AutoReset off, the timer fires once per Start, so each restart gives a full new
            // timeout.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            PriceEntry.Culture = englishUSCulture;
            // The handler is attached before CurrentVam is set so the initial selection can also
            // trigger the price lookup. If no loan matches the id, CurrentVam becomes null.
            VamDestinationmodel.PropertyChanged += VamDestinationmodel_PropertyChanged;
            VamDestinationmodel.CurrentVam = ViewModels.StaticModels.Vamsource.Where(x => x.VamID == selected).FirstOrDefault();
            if (HesabSourcemodel.CurrentHesab == null)
            {
                if (!StaticModels.IsHesabBinded)
                {
                    StaticModels.BindHesab();
                }
                // Indexing position 0 throws if the bound account list is empty, which aborts page
                // construction.
                HesabSourcemodel.CurrentHesab = StaticModels.Hesabsource[0];
            }
            CurentVamView.BindingContext = VamDestinationmodel;
            CurentHesabView.BindingContext = HesabSourcemodel;

            ShimmerMain.IsActive = true;

            // The key match ignores case. If the key is absent, FirstOrDefault yields false, so
            // the IPG button ends up hidden and disabled.
            var ipg = Config.MenuAccess.Where(x => x.KeyCaption.ToLower() == "mobile_menu_btn_ipggvam").
           Select(x => x.Active).FirstOrDefault();

            Btn_IPG_Payment.IsEnabled = ipg;
            Btn_IPG_Payment.IsVisible = ipg;

            var Allowedit = Config.MenuAccess.Where(x => x.KeyCaption.ToLower() == "mobile_menu_txt_loanprice_active").Select(x => x.Active).FirstOrDefault();

            PriceEntry.IsEnabled = Allowedit;

            // Runs on a separate thread so page construction does not wait on the load.
            Thread InitThr = new Thread(() =>
            {
                LoadPageInfo();
            });
            InitThr.Start();

        }


        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false keeps the default back navigation. The timer is stopped first so it
            // cannot fire after the page is gone.
            return false;
        }
        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised off the UI thread, so navigation is posted to the main thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Galridex_LoginPage loginPage = new Galridex_LoginPage();
                // The login page is inserted beneath the current root, so PopToRootAsync then
                // leaves only the login page.
                Navigation.InsertPageBefore(loginPage, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        private void Galridex_InstallmentPaymentMain_Appearing(object sender, EventArgs e)
        {
            // Restarts the countdown whenever the page shows again, for example after the
            // selectors that stopped it.
            LogoutTimer.Start();
        }
        private void VamDestinationmodel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Stop followed by Start resets the countdown on activity.
            LogoutTimer.Stop();
            LogoutTimer.Start();
            if (e.PropertyName == "CurrentVam")
            {
                Thread ShowVamPrice = new Thread(() =>
                {
                    try
                    {
                        GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                        // A call that throws, including when CurrentVam is null, lands in the
                        // catch below.
                        OfferPrice = galridexWBS.Offer_Price_For_LoanPayment(Settings.Username, Settings.Password, Settings.HashDeviceID, VamDestinationmodel.CurrentVam.VamID);
                        // A LoanID of zero or less is treated as an invalid loan and gets the
                        // error label instead of a price.
                        if (OfferPrice.LoanID > 0)
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                Btn_Vam.IsEnabled = true;
                                PriceEntry.Value = OfferPrice.OfferPricePayment;
                                ShimmerMain.IsActive = false;
                            });
                        }
                        else
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                Btn_Vam.IsEnabled = true;
                                LA_Error.Text = "شماره وام صحیح نمی باشد";
                                LA_Error.IsVisible = true;
                                ShimmerMain.IsActive = false;
                            });
                        }
                    }
                    catch
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            ShimmerMain.IsActive = false;
                            DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                        });
                    }
                });
                ShowVamPrice.Start();
            }
        }
        private async void Btn_Hesab_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            try
            {
                // Disabling the button blocks repeat taps while the modal opens. It is re-enabled
                // once the push completes.
                Btn_Hesab.IsEnabled = false;
                // The selector gets the shared view model, so a pick there updates CurrentHesab on
                // this page.
                Galridex_HesabSelect Hesabselect = new Galridex_HesabSelect(HesabSourcemodel);
                await Navigation.PushModalAsync(Hesabselect, true);
                Btn_Hesab.IsEnabled = true;
            }
            catch
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                Btn_Hesab.IsEnabled = true;
            }
        }
        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // The timer is stopped so it cannot fire after leaving this page.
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
            try
            {
                if (!string.IsNullOrWhiteSpace(e.Value.ToString()))
                {
                    // Integer division drops the last digit, e.g. 125005 becomes 12500, which is
                    // spelled out with the toman suffix. Values under 10 give 0 and clear the
                    // label.
                    long toman = Convert.ToInt64(e.Value) / 10;
                    if (toman > 0)
                    {
                        LA_PersianPrice.Text = DNTPersianUtils.Core.HumanReadableInteger.NumberToText(toman, DNTPersianUtils.Core.Language.Persian) + " تومان ";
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
            catch
            {

            }
        }
        private async void Btn_Vam_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            try
            {
                Btn_Vam.IsEnabled = false;
                // Choosing a loan in this selector changes CurrentVam, which re-runs the price
                // lookup above.
                Galridex_VamSelect VamSelect = new Galridex_VamSelect(VamDestinationmodel, 1);
                await Navigation.PushModalAsync(VamSelect, true);
                Btn_Vam.IsEnabled = true;
            }
            catch
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                Btn_Vam.IsEnabled = true;
            }
        }
    }
}
