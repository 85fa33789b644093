/*
 * Runs an account-to-account transfer form. The constructor picks the source account from
 * StaticModels.Hesabsource, binds it to CurentHesabView and starts a one-shot session timer; if it
 * fires, a login page is placed at the bottom of the navigation stack and shown. User actions stop
 * that timer, and Appearing or an amount change restarts it. The destination is typed in or filled
 * from a favourite chosen on a modal page, which shares SelectedFavorite. Submit checks the inputs
 * on the UI thread, then runs SubmitTransfer on a new thread.
 */
using SolvoVia.ViewModels;
using FormsControls.Base;
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Transfer.Hesab
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferHesabMain : AnimationPage
    {
        /// <summary>
        /// AutoReset is set to false, so each Start fires at most once, and a Stop followed by
        /// Start begins a full new interval.
        /// </summary>
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        HesabSourceViewModel HesabSourcemodel = new HesabSourceViewModel();
        /// <summary>
        /// The favourite picker receives this instance, and any property change on it copies the
        /// chosen favourite's account number into the destination entry.
        /// </summary>
        HesabDestinationViewModel SelectedFavorite = new HesabDestinationViewModel();
        /// <summary>
        /// Used for PriceEntry and for parsing the destination, so digits and separators are read
        /// the same way whatever the device culture is.
        /// </summary>
        CultureInfo englishUSCulture = new CultureInfo("en-US");

        public Galridex_TransferHesabMain(int SelectedHesab)
        {
            InitializeComponent();
            this.Appearing += Galridex_TransferHesabMain_Appearing;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            // Interval is in milliseconds, so Config.SessionTimeOut is taken as milliseconds.
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            SelectedFavorite.PropertyChanged += SelectedFavorite_PropertyChanged;
            // SelectedHesab indexes StaticModels.Hesabsource, and the account is set only when the
            // model has none.
            if (HesabSourcemodel.CurrentHesab == null)
            {
                HesabSourcemodel.CurrentHesab = StaticModels.Hesabsource[SelectedHesab];
            }
            CurentHesabView.BindingContext = HesabSourcemodel;
            PriceEntry.Culture = englishUSCulture;
        }



        /// <summary>
        /// Returning false lets the default back navigation go ahead; the timer is stopped first so
        /// it cannot log out from a page already left.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }
        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so navigation is moved to the main thread.
            // Inserting the login page under the current root makes PopToRootAsync end on it.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                var library = new Galridex_LoginPage();
                Navigation.InsertPageBefore(library, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });

        }

        private void Galridex_TransferHesabMain_Appearing(object sender, EventArgs e)
        {
            // Restarts the countdown when the page shows again, for example after a modal picker
            // closes, because the button handlers stopped it.
            LogoutTimer.Start();
        }

        private void SelectedFavorite_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            LogoutTimer.Stop();
            HesabDestinationEntry.Text = SelectedFavorite.CurrentFav.DefinitionAccount;
        }

        private async void Btn_Hesab_Clicked(object sender, EventArgs e)
        {
            try
            {
                LogoutTimer.Stop();
                Btn_Hesab.IsEnabled = false;
                // The picker gets the same model that CurentHesabView is bound to, so an account
                // chosen there is the one this page transfers from.
                var library = new Galridex_HesabSelect(HesabSourcemodel);
                await Navigation.PushModalAsync(library, true);
                Btn_Hesab.IsEnabled = true;
            }
            catch
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                Btn_Hesab.IsEnabled = true;
            }

        }

        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            if (string.IsNullOrWhiteSpace(HesabDestinationEntry.Text))
            {
                LA_Error.IsVisible = true;
                LA_Error.Text = "حساب مقصد اشتباه می باشد";
                return;
            }

            if (PriceEntry.Value == null)
            {
                LA_Error.IsVisible = true;
                LA_Error.Text = "مبلغ وارد شده صحیح نمی باشد";
                return;
            }
            long hesabid = 0;
            // NumberStyles.Any also accepts group separators and surrounding spaces, so "1,234"
            // parses to 1234, and the check below compares that parsed number.
            if (!long.TryParse(HesabDestinationEntry.Text, NumberStyles.Any, englishUSCulture, out hesabid))
            {
                LA_Error.IsVisible = true;
                LA_Error.Text = "حساب مقصد اشتباه می باشد";
                return;
            }
            if (HesabSourcemodel.CurrentHesab.hesabID == hesabid)
            {
                LA_Error.IsVisible = true;
                LA_Error.Text = "حساب مبدا و مقصد نمی تواند یکسان باشد";
                return;
            }
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;

            // The GalridexWBS checks and the code request run on a separate thread. The button
            // stays disabled with the indicator showing until one of them answers, which blocks a
            // second submit.
            Thread thread2 = new Thread(SubmitTransfer);
            thread2.Start();
        }

        private async void Btn_Favourite_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            var library = new Galridex_FavoriteSelect(SelectedFavorite,  UserUtility.FavoriteType.Hesab);
            if (library.Model.FavoriteModels.Count != 0)
            {
                Btn_Favourite.IsEnabled = false;
                await Navigation.PushModalAsync(library, true);
                Btn_Favourite.IsEnabled = true;
            }
            else
            {
                await DisplayAlert("", "شما هیچگونه حساب دلخواهی ندارید", "بستن");
            }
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

        private void PriceEntry_ValueChanged(object sender, Syncfusion.SfNumericTextBox.XForms.ValueEventArgs e)
        {

            LogoutTimer.Stop();
            LogoutTimer.Start();
            if (!string.IsNullOrWhiteSpace(e.Value?.ToString()))
            {
                // Integer division by ten gives the tomans label: 12345 becomes 1234. Any amount
                // below 10 gives 0, which clears the label.
                long PersianPrice = Convert.ToInt64(e.Value) / 10;
                if (PersianPrice > 0)
                {
                    LA_PersianPrice.Text = DNTPersianUtils.Core.HumanReadableInteger.NumberToText(PersianPrice, DNTPersianUtils.Core.Language.Persian) + " تومان ";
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
