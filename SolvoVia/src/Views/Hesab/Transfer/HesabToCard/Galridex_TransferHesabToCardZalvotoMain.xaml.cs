/*
 * Code-behind for a page that collects a destination card number and an amount, with the source
 * account chosen on a separate modal page. A single-shot logout timer starts in the constructor,
 * is stopped before navigating away, restarted on each edit and on Appearing, and on expiry makes
 * a new login page the navigation root. Card numbers typed or picked from favorites are matched by
 * their first six digits against the shared bank list to show the bank's logo and name.
 */
using SolvoVia.ViewModels;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;
using System.Collections.Generic;
using System.Linq;

namespace SolvoVia.Views.Hesab.Transfer.HesabToCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferHesabToCardZalvotoMain : AnimationPage
    {
        /// <summary>
        /// Counts down the session timeout; AutoReset is false, so it fires once unless restarted
        /// with Stop then Start.
        /// </summary>
        Timer LogoutTimer = new Timer();
        public Galridex_TransferHesabToCardZalvotoMain()
        {
            InitializeComponent();
            Appearing += Galridex_TransferShebaMain_Appearing;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            PriceEntry.Culture = englishUSCulture;
            // Field initializers run before this body, so HesabSourcemodel already exists; when it
            // has no account yet, the account list is bound if needed and its first entry is
            // selected.
            if (HesabSourcemodel.CurrentHesab == null)
            {
                if (!StaticModels.IsHesabBinded)
                {
                    StaticModels.BindHesab();
                }
                HesabSourcemodel.CurrentHesab = StaticModels.Hesabsource[0];
                
            }
            CurentHesabView.BindingContext = HesabSourcemodel;
            // Picking a favorite on the favorites page changes SelectedFavorite, which fills the
            // card entry through this handler.
            SelectedFavorite.PropertyChanged += SelectedFavorite_PropertyChanged;
            try
            {
                bankImages = UserUtility.bankImages;
            }
            catch
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                return;
            }
        }
        private SolvoVia.ViewModels.HesabSourceViewModel HesabSourcemodel = new SolvoVia.ViewModels.HesabSourceViewModel();
        List<BankImage> bankImages = new List<BankImage>();
        private ViewModels.HesabDestinationViewModel SelectedFavorite = new SolvoVia.ViewModels.HesabDestinationViewModel();
        CultureInfo englishUSCulture = new CultureInfo("en-US");
        /// <summary>
        /// Stops the timer so it cannot log out from a page that is gone; returning false lets the
        /// default back navigation go ahead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }
        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised off the UI thread, so navigation is marshalled to the main thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                var LoginPage = new Galridex_LoginPage();
                // The login page is put in front of the current root, so PopToRootAsync clears
                // every page and leaves it showing.
                Navigation.InsertPageBefore(LoginPage, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
                return;
            });
        }
        private void Galridex_TransferShebaMain_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }
        private void SelectedFavorite_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Lowercasing before removing "ir" lets an "IR" prefix be dropped as well.
            CardDestinationEntry.Text = SelectedFavorite.CurrentFav.DefinitionAccount.ToLower().Replace("ir", "");

            string CardNumber = CardDestinationEntry.Text.ConvertDigitChar().Replace("-", "").Replace("_", "").Replace("ir", "");
            // The bank is found by the first six digits; for example, a card starting 603799
            // matches the entry whose BIN is 603799.
            var bankImageModel = bankImages.Where(x => x.BIN == Convert.ToInt32(CardNumber.ToString().Substring(0, 6))).FirstOrDefault();
            if (bankImageModel != null)
            {
                Img_Bank.IsVisible = true;
                Lbl_BankName.IsVisible = true;
                Img_Bank.Source = "b" + bankImageModel.BankCode.ToString() + ".png";
                Lbl_BankName.Text = bankImageModel.BankName;
            }
        }
        private async void Btn_Hesab_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            try
            {
                Btn_Hesab.IsEnabled = false;
                // The select page gets the same view model, so the account chosen there appears on
                // this page through the binding.
                SolvoVia.Views.Galridex_HesabSelect HesabSelect = new Galridex_HesabSelect(HesabSourcemodel);
                await Navigation.PushModalAsync(HesabSelect, true);
                Btn_Hesab.IsEnabled = true;
            }
            catch
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                Btn_Hesab.IsEnabled = true;
                return;
            }
        }
        private void CardDestinationEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Digits are normalized and dashes and underscores removed before matching.
                string CardNumber = CardDestinationEntry.Text.ConvertDigitChar().Replace("-", "").Replace("_", "");
                // If the text holds sixteen digits in a row, the entry is trimmed to exactly those
                // digits.
                Regex r = new Regex("[0-9]{16}");
                Match m = r.Match(CardNumber);
                if (m.Success)
                {
                    CardNumber = m.Value;
                    CardDestinationEntry.Text = m.Value;
                }
                if (!string.IsNullOrEmpty(CardNumber.ToString()))
                {
                    // A lookup runs only at six or sixteen digits; only a six-digit BIN fits
                    // Int32, so sixteen digits make Convert.ToInt32 throw and the catch block
                    // takes over.
                    if (CardNumber.ToString().Length == 6 || CardNumber.ToString().Length == 16)
                    {
                        var bankImageModel = bankImages.Where(x => x.BIN == Convert.ToInt32(CardNumber)).FirstOrDefault();
                        if (bankImageModel != null)
                        {
                            Img_Bank.IsVisible = true;
                            Lbl_BankName.IsVisible = true;
                            Img_Bank.Source = "b" + bankImageModel.BankCode.ToString() + ".png";
                            Lbl_BankName.Text = bankImageModel.BankName;
                        }
                    }
                }
                // Any edit restarts the countdown, including one that ends in the catch block.
                LogoutTimer.Stop();
                LogoutTimer.Start();
            }
            catch
            {
                LogoutTimer.Stop();
                LogoutTimer.Start();
                return;
            }
        }
        private async void Btn_Favourite_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            SolvoVia.Views.Galridex_FavoriteSelect Favorites = new SolvoVia.Views.Galridex_FavoriteSelect(SelectedFavorite, UserUtility.FavoriteType.Card);
            // The modal opens only when the user has saved card favorites; otherwise an alert is
            // shown and the timer stays stopped.
            if (Favorites.Model.FavoriteModels.Count != 0)
            {
                Btn_Favourite.IsEnabled = false;
                await Navigation.PushModalAsync(Favorites, true);
                Btn_Favourite.IsEnabled = true;
            }
            else
            {
                await DisplayAlert("", "شما هیچگونه شماره کارت دلخواهی ندارید", "بستن");
                return;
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
                // The amount is divided by 10 before being spelled out with a currency suffix;
                // 125000 gives 12500 in words, while any value below 10 gives 0 and a blank label.
                var temp = (Convert.ToInt64(e.Value, CultureInfo.InvariantCulture) / 10);
                if (temp > 0)
                {
                    LA_PersianPrice.Text = DNTPersianUtils.Core.HumanReadableInteger.NumberToText(temp, DNTPersianUtils.Core.Language.Persian) + " تومان ";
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
