/*
 * Drives a card-to-card transfer screen. The source card sits in a view model bound to the card
 * view and can be swapped through a modal picker. The destination number comes from typing or from
 * a favorites picker, and its first six digits are matched against `bankImages` to show the bank's
 * logo and name. The amount is echoed in Persian words. A one-shot inactivity timer is started on
 * construction and on appearing, and restarted on each edit; when it fires, the user is sent back
 * to a login page.
 */
using SolvoVia.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Card.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferCardMain : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// The same instance is bound to `CurentCardView` and handed to the card-select modal.
        /// </summary>
        private CardSourceViewModel CardSourcemodel = new CardSourceViewModel();
        List<BankImage> bankImages = new List<BankImage>();
        /// <summary>
        /// Handed to the favorites modal; any property change on it fills the destination entry.
        /// </summary>
        HesabDestinationViewModel SelectedFavorite = new HesabDestinationViewModel();

        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        public Galridex_TransferCardMain(int selectedCard)
        {
            InitializeComponent();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            // The interval is in milliseconds. With `AutoReset` false, each `Start` arms a single
            // countdown.
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            Appearing += Galridex_TransferCardMain_Appearing;
            // Fixes the numeric entry's separators to en-US regardless of the device culture.
            var culture = new System.Globalization.CultureInfo("en-US");
            PriceEntry.Culture = culture;
            SelectedFavorite.PropertyChanged += SelectedFavorite_PropertyChanged;
            try
            {
                // Any exception here, including from indexing `Cardsource`, falls to the catch,
                // which only shows an alert.
                if (CardSourcemodel.CurrentCard==null)
                    CardSourcemodel.CurrentCard = StaticModels.Cardsource[selectedCard];
                CurentCardView.BindingContext = CardSourcemodel;
                bankImages = UserUtility.bankImages;
            }
            catch
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }


        }

        private void Galridex_TransferCardMain_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }

        /// <summary>
        /// `Elapsed` runs off the UI thread, so the navigation is marshalled to the main thread.
        /// </summary>
        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                // Puts the login page under the current root so that popping to root lands on it.
                // For example, [Home, Transfer] becomes [Login, Home, Transfer], then [Login].
                Navigation.InsertPageBefore(new Galridex_LoginPage(), Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
          
        }

        /// <summary>
        /// Returning false lets the default back navigation proceed once the timer is stopped.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }

        /// <summary>
        /// Runs for any property change on `SelectedFavorite` and copies the favorite's account
        /// into the entry.
        /// </summary>
        private void SelectedFavorite_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            LogoutTimer.Enabled = false;
            LogoutTimer.Stop();
            CardDestinationEntry.Text = SelectedFavorite.CurrentFav.DefinitionAccount;
            var CardNumber = CardDestinationEntry.Text.ConvertDigitChar().ToString().Replace("-", "").Replace("_", "");
            // The first six digits are parsed as an int and compared with `BIN`. For example,
            // "1234561234567890" gives 123456.
            var curentbank = bankImages.Where(x => x.BIN == Convert.ToInt32(CardNumber.ToString().Substring(0, 6))).FirstOrDefault();
            if (curentbank != null)
            {
                Img_Bank.IsVisible = true;
                Lbl_BankName.IsVisible = true;
                // The logo file name is built from the code, so `BankCode` 12 gives "b12.png".
                Img_Bank.Source = "b" + curentbank.BankCode + ".png";
                Lbl_BankName.Text = curentbank.BankName;
            }


           
        }
        /// <summary>
        /// The button stays disabled only until the modal has been pushed, which blocks double taps
        /// from pushing the modal twice.
        /// </summary>
        private async void Btn_Hesab_Clicked(object sender, EventArgs e)
        {
            try
            {
                LogoutTimer.Stop();
                Btn_Hesab.IsEnabled = false;
                await Navigation.PushModalAsync(new Galridex_CardSelect(CardSourcemodel));
                Btn_Hesab.IsEnabled = true;
            }
            catch
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                Btn_Hesab.IsEnabled = true;
            }

        }
        /// <summary>
        /// Takes the first run of 16 digits and writes it back alone. On the re-raised change the
        /// text already matches, so the write does not repeat.
        /// </summary>
        private void CardDestinationEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
               var CardNumber = CardDestinationEntry.Text.ConvertDigitChar().Replace("-", "").Replace("_", "");
                Regex p = new Regex("[0-9]{16}");
                Match m = p.Match(CardNumber);
                if (m.Success)
                {
                    CardNumber = m.Value;
                    CardDestinationEntry.Text = m.Value;
                }
                if (!string.IsNullOrEmpty(CardNumber.ToString()))
                {
                    // The bank lookup runs once six digits are typed and again when all sixteen
                    // are present.
                    if (CardNumber.ToString().Length == 6 || CardNumber.ToString().Length == 16)
                    {

                        var curentbank = bankImages.Where(x => x.BIN == Convert.ToInt32(CardNumber.ToString().Substring(0, 6))).FirstOrDefault();
                        if (curentbank != null)
                        {
                            Img_Bank.IsVisible = true;
                            Lbl_BankName.IsVisible = true;
                            Img_Bank.Source = "b" + curentbank.BankCode + ".png";
                            Lbl_BankName.Text = curentbank.BankName;
                        }
                    }

                }
                // Every edit restarts the inactivity countdown, and so does a failure in the
                // catch.
                LogoutTimer.Stop();
                LogoutTimer.Start();
            }
            catch
            {
                LogoutTimer.Stop();
                LogoutTimer.Start();
            }
        }

        private async void Btn_Favourite_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // The page is created first so its favorites count can be checked. If it is zero, an
            // alert is shown instead of the modal.
            Galridex_FavoriteSelect Galridex_FavoriteSelect = new Galridex_FavoriteSelect(SelectedFavorite, UserUtility.FavoriteType.Card);
            if (Galridex_FavoriteSelect.Model.FavoriteModels.Count != 0)
            {
                Btn_Favourite.IsEnabled = false;
                await Navigation.PushModalAsync(Galridex_FavoriteSelect);
                Btn_Favourite.IsEnabled = true;
            }
            else
            {
                LogoutTimer.Stop();
                await DisplayAlert("", "شما هیچگونه کارت دلخواهی ندارید", "بستن");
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
            try
            {
                if (!string.IsNullOrWhiteSpace(e.Value.ToString()))
                {
                    // Integer division by 10 before the amount is converted to words. For example,
                    // 12345 becomes 1234, and values under 10 give 0, which clears the label.
                    var x = Convert.ToInt64(e.Value) / 10;
                    if (x > 0)
                    {
                        LA_PersianPrice.Text = DNTPersianUtils.Core.HumanReadableInteger.NumberToText(x, DNTPersianUtils.Core.Language.Persian) + " تومان ";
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
                LogoutTimer.Stop();
                LogoutTimer.Start();
            }
            catch
            {
                LogoutTimer.Stop();
                LogoutTimer.Start();
            }
        }
    }
}
