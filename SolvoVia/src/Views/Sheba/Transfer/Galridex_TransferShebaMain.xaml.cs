/*
 * Runs a transfer page that collects a source account, a 24-digit Sheba destination and an amount,
 * then checks them before handing off to Submit. A one-shot logout timer is stopped and restarted
 * by each user action, and when it fires it replaces the navigation stack with the login page. The
 * destination number feeds a bank lookup in bankImages, keyed on the three characters at index 2,
 * to show a bank logo and name. Picking a favorite changes SelectedFavorite, whose PropertyChanged
 * event fills the destination entry.
 */
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Sheba.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferShebaMain : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// AutoReset is false, so the timer fires once; calling Stop then Start resets the
        /// countdown to a full interval.
        /// </summary>
        private System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        private HesabSourceViewModel HesabSourcemodel = new HesabSourceViewModel();
        private List<BankImage> bankImages = new List<BankImage>();
        /// <summary>
        /// Passed to the favorite picker, which sets CurrentFav on it; that raises PropertyChanged
        /// and fills the destination entry.
        /// </summary>
        private HesabDestinationViewModel SelectedFavorite = new HesabDestinationViewModel();

        /// <summary>
        /// Set as the numeric box's culture so amounts are formatted with en-US rules.
        /// </summary>
        private readonly CultureInfo englishUSCulture = new CultureInfo("en-US");

        public Galridex_TransferShebaMain(int SelectedHesab)
        {
            InitializeComponent();

            this.Appearing += Galridex_TransferShebaMain_Appearing;

            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            // System.Timers.Timer reads Interval in milliseconds.
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            PriceEntry.Culture = englishUSCulture;
            // Loads the shared account list once if needed, then picks the account at index
            // SelectedHesab; an index outside the list throws here.
            if (HesabSourcemodel.CurrentHesab == null)
            {
                if (!StaticModels.IsHesabBinded)
                {
                    StaticModels.BindHesab();
                }
                HesabSourcemodel.CurrentHesab = StaticModels.Hesabsource[SelectedHesab];
            }

            CurentHesabView.BindingContext = HesabSourcemodel;

            SelectedFavorite.PropertyChanged += SelectedFavorite_PropertyChanged;

            try
            {
                bankImages = UserUtility.bankImages;
            }
            catch
            {
                // Not awaited, since a constructor cannot await.
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        /// <summary>
        /// Returning false keeps the default back navigation; stopping the timer keeps it from
        /// firing after the page is left.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }

        private void LogoutTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed is raised off the UI thread, so navigation is moved to the main thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();

                var loginPageCach = new Galridex_LoginPage();
                // Puts the login page under the current root, then pops to root; for example,
                // [Home, this] becomes [Login, Home, this] and then just [Login].
                Navigation.InsertPageBefore(loginPageCach, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        private void Galridex_TransferShebaMain_Appearing(object sender, EventArgs e)
        {
            // Restarts the countdown on return from modal pages, where the click handlers stopped
            // it.
            LogoutTimer.Start();
        }

        private void SelectedFavorite_PropertyChanged(object sender,System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Lowercases first so both "IR" and "ir" are removed.
            CardDestinationEntry.Text = SelectedFavorite.CurrentFav.DefinitionAccount.ToLower().Replace("ir", "");
            string CardNumber = CardDestinationEntry.Text.ConvertDigitChar().Replace("-", "").Replace("_", "").Replace("ir", ""); ;

            // For "120170000000123456789012", Substring(2,3) is "017", giving bank code 17. A
            // number shorter than five characters or not numeric throws, and there is no catch
            // here.
            var SelectedBank = bankImages.Where(x => x.BankCode == Convert.ToInt32(CardNumber.ToString().Substring(2,3))).FirstOrDefault();

            if (SelectedBank != null)
            {
                Img_Bank.IsVisible = true;
                Lbl_BankName.IsVisible = true;
                Img_Bank.Source = "b" + SelectedBank.BankCode.ToString() + ".png";
                Lbl_BankName.Text = SelectedBank.BankName;
            }

        }

      

        private async void Btn_Hesab_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            try
            {
                Btn_Hesab.IsEnabled = false;
                var Page = new Galridex_HesabSelect(HesabSourcemodel);
                await Navigation.PushModalAsync(Page);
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
            LogoutTimer.Start();

            if (HesabSourcemodel.CurrentHesab == null)
            {
                LA_Error.Text = " لطفا حساب مبدا را انتخاب نمایید.";
                return;
            }

            if (string.IsNullOrWhiteSpace(CardDestinationEntry.Text))
            {
                LA_Error.Text = "لطفا شماره شبای حساب مقصد را وارد نمایید.";
                return;
            }

            string CardNumber = CardDestinationEntry.Text.ConvertDigitChar().Replace("-", "").Replace("_", "");
            // Counts every remaining character, so any letters or a leading "ir" left in the text
            // make the length wrong.
            if (CardNumber.Length != 24)
            {
                LA_Error.Text = "شماره شبا وارد شده نادرست است!";
                return;
            }

            if (PriceEntry.Value == null)
            {
                LA_Error.Text = " مبلغ را وارد نمایید ";
                return;
            }

            // Converts the amount's text through the Persian-words helper before parsing it to a
            // long.
            long InsertedPrice = Convert.ToInt64(PriceEntry.Value.ToString().GetEnglishWordOfPersianWords());
            if (InsertedPrice == 0)
            {
                LA_Error.Text = " مبلغ را وارد نمایید ";
                return;
            }


            // Compares the raw entered value to the configured minimum.
            if (InsertedPrice < Config.MinimumTimeTransferSabtShenase)
            {
                LA_Error.Text = " مبلغ انتخابی کمتر از حداقل مجاز برای انتقال است";
                return;
            }

            // The checks above pass; Submit makes its own and does the transfer request.
            Submit(sender, e);
        }

        private void CardDestinationEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                LogoutTimer.Stop();
                LogoutTimer.Start();

                string CardNumber = CardDestinationEntry.Text.ConvertDigitChar().Replace("-", "").Replace("_", "")
                                                             .ToLower().Replace("ir","");

                //**********There's A Bug That insert clipboard as text to entry!!! in this part it fix*********************************
                Regex rgx = new Regex(@"[0-9]{24}");
                // Finds the first run of 24 digits anywhere in the text, such as a number pasted
                // among other characters. The entry is then overwritten with just those digits,
                // which can call this handler again with the trimmed text.
                Match match = rgx.Match(CardNumber);
                if (match.Success)
                {
                    CardNumber = match.Value;
                    CardDestinationEntry.Text = match.Value;
                }

                if (!string.IsNullOrEmpty(CardNumber.ToString()))
                { 
                    // A length of 6 shows the bank as soon as the first six digits are typed; for
                    // example, "120170" gives "017", which is code 17.
                    if (CardNumber.ToString().Length == 6 || CardNumber.ToString().Length == 24)
                    {
                        var SelectedBank = bankImages.Where(x => x.BankCode == Convert.ToInt32(CardNumber.Substring(2, 3))).FirstOrDefault();

                        if (SelectedBank != null)
                        {
                            Img_Bank.IsVisible = true;
                            Lbl_BankName.IsVisible = true;
                            Img_Bank.Source = "b" + SelectedBank.BankCode.ToString() + ".png";
                            Lbl_BankName.Text = SelectedBank.BankName;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The timer stays stopped while the modal picker is open and restarts in the Appearing
        /// handler.
        /// </summary>
        private async void Btn_Favourite_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            var Page = new Galridex_FavoriteSelect(SelectedFavorite, UserUtility.FavoriteType.Sheba);
            // The picker opens only when favorites exist; otherwise the timer is restarted here,
            // because nothing else would restart it.
            if (Page.Model.FavoriteModels.Count != 0)
            {
                Btn_Favourite.IsEnabled = false;
                await Navigation.PushModalAsync(Page);
                Btn_Favourite.IsEnabled = true;
            }
            else
            {
                await DisplayAlert("", "شما هیچگونه شماره شبا دلخواهی ندارید", "بستن");
                LogoutTimer.Start();
            }
        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // Not awaited, so the handler returns before navigation finishes.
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
                // Divides by 10 to show the amount in toman. For example, 125000 becomes 12500,
                // written in Persian words followed by " تومان ". Values below 10 give 0, which
                // clears the label.
                var PriceToman = Convert.ToInt64(e.Value, CultureInfo.InvariantCulture) / 10;
                if (PriceToman > 0)
                {
                    LA_PersianPrice.Text = (PriceToman).NumberToText(DNTPersianUtils.Core.Language.Persian) + " تومان ";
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
