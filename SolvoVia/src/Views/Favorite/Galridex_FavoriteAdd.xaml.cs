/*
 * Lets the user save a favorite destination in one of three forms (account number, card number or
 * Sheba number), each with a required description. Each form is checked on the UI thread, then
 * saved to the GalridexWBS service on a new background thread, and the results are marshalled back
 * to the main thread with MainThread.BeginInvokeOnMainThread. A single one-shot timer acts as an
 * inactivity timeout: typing, failed submits and page appearance restart it, leaving the page
 * stops it, and if it ever fires the app returns to a fresh login page. The card and Sheba text
 * handlers also look up the bank in the shared bankImages list, to show its logo and name as the
 * user types.
 */
using FormsControls.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.XForms.Buttons;
using SolvoVia.ViewModels;
using SolvoVia.Helper;
using DNTPersianUtils.Core;
using System.Text.RegularExpressions;
using System.Timers;
using System.Threading;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace SolvoVia.Views.Favorite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_FavoriteAdd : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Bank lookup table shared with UserUtility; it is matched by BIN for cards and by
        /// BankCode for Sheba numbers.
        /// </summary>
        private List<BankImage> bankImages;
        /// <summary>
        /// Inactivity timer for the page; it is stopped and started from UI handlers, background
        /// threads and its own Elapsed callback.
        /// </summary>
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        /// <summary>
        /// Fixed culture for parsing account numbers, so the result does not depend on the device's
        /// regional settings.
        /// </summary>
        System.Globalization.CultureInfo englishUSCulture = new System.Globalization.CultureInfo("en-US");

        public Galridex_FavoriteAdd()
        {
            InitializeComponent();

            // AutoReset false makes the timer fire once per Start, and Interval is in
            // milliseconds, so SessionTimeOut is taken as milliseconds of idle time.
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Convert.ToDouble(Config.SessionTimeOut);
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            // Appearing restarts the countdown whenever the page comes back into view, for example
            // after a dialog or a pushed page is closed.
            this.Appearing += Galridex_FavoriteAdd_Appearing;
            bankImages = UserUtility.bankImages;
        }

        /// <summary>
        /// The timer is stopped so it cannot log out after this page is gone; returning false lets
        /// the default back navigation go ahead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }
        private void Galridex_FavoriteAdd_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread, so all navigation is posted to the main thread.
        /// </summary>
        void LogoutTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Galridex_LoginPage page = new Galridex_LoginPage();
                // The login page is put beneath the current root, so PopToRootAsync then leaves it
                // as the only page and drops the whole previous stack.
                Navigation.InsertPageBefore(page, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }
        /// <summary>
        /// The Back and Home buttons both stop the timer before leaving, so the timeout cannot fire
        /// on a page that is no longer shown.
        /// </summary>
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

        /// <summary>
        /// Runs on every edit to the card field. It normalises the text, trims it to the first 16
        /// consecutive digits when there are that many, and shows the bank once 6 or 16 digits are
        /// present.
        /// </summary>
        private void CardDestinationEntry_TextChanged(object sender, TextChangedEventArgs e)
        {

            // Stop then Start restarts the countdown from its full interval, so typing counts as
            // activity.
            LogoutTimer.Stop();
            LogoutTimer.Start();
            
            try
            {
                // ConvertDigitChar is applied first and the separators are then removed, so
                // "1234-5678-..." is reduced to plain digits before the regex runs.
                string CardNumber = CardDestinationEntry.Text.ConvertDigitChar().Replace("-", "").Replace("_", "");
                Regex ParseCardnumber = new Regex(@"[0-9]{16}");
                var strResultCardnumber = ParseCardnumber.Match(CardNumber);
                // On a match, the field is rewritten to just those 16 digits, and any extra
                // characters or digits after them are dropped.
                if (strResultCardnumber.Success)
                {
                    CardNumber = strResultCardnumber.Value;
                    CardDestinationEntry.Text = strResultCardnumber.Value;
                }
                
                if (!string.IsNullOrEmpty(CardNumber.ToString()))
                {
                    // The bank can only be known at exactly 6 digits (the BIN) or at the full 16.
                    // Lengths such as 7 to 15 are ignored, so the logo stays as it was.
                    if (CardNumber.ToString().Length == 6 || CardNumber.ToString().Length == 16)
                    {
                        // The first six characters are compared as an integer with BIN; for
                        // example "123456..." gives 123456. A non-digit in those six throws, and
                        // the empty catch below ignores it.
                        var bank = bankImages.Where(x => x.BIN == Convert.ToInt32(CardNumber.Substring(0, 6))).FirstOrDefault();
                        // If no bank matches, the image and name keep whatever they showed before.
                        if (bank != null)
                        {
                            Img_Bank.IsVisible = true;
                            Lbl_BankName.IsVisible = true;
                            Img_Bank.Source = "b" + bank.BankCode.ToString() + ".png";
                            Lbl_BankName.Text = bank.BankName;
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Checks the account number and then the description. It confirms the account through
        /// GeCustomerByHesabID and only then saves it as a favorite.
        /// </summary>
        private void Btn_SubmitHesab_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();

            // The normalised digits are written back into the field, because the background thread
            // reads the field again.
            HesabDestinationEntry.Text = HesabDestinationEntry.Text.ConvertDigitChar();
            Int64 num = 0;
            // The parse result is used only as a check, and the thread below converts the text
            // again.
            if (!Int64.TryParse(HesabDestinationEntry.Text, System.Globalization.NumberStyles.Any, englishUSCulture, out num))
            {
                LA_Error_Hesab.IsVisible = true;
                LA_Error_Hesab.Text = "حساب مقصد اشتباه می باشد";
                LogoutTimer.Start();
                return;
            }

            // Each failed check shows its message and restarts the timer before it returns, as the
            // timer was stopped on entry.
            if (string.IsNullOrWhiteSpace(HesabDescriptionEntry.Text))
            {
                LA_Error_Hesab.IsVisible = true;
                LA_Error_Hesab.Text = "وارد کردن شرح اجباری است";
                LogoutTimer.Start();
                return;                
            }


            // While the request runs, the spinner is shown and the button disabled, so it cannot
            // be submitted twice. Every outcome below restores these four properties.
            Btn_SubmitHesabIndicator.IsVisible = true;
            Btn_SubmitHesabIndicator.IsBusy = true;
            Btn_SubmitHesab.IsEnabled = false;
            Btn_SubmitHesabLabel.IsVisible = false;
            // The service calls run off the UI thread, so the page stays responsive. Only work
            // inside BeginInvokeOnMainThread touches controls afterwards.
            Thread thead = new Thread((() =>
            {
                try
                {
                    { 
                        GalridexWBS _Wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                        var wbsResult = _Wbs.GeCustomerByHesabID(Settings.Username, Settings.Password, Settings.HashDeviceID, Convert.ToInt64(HesabDestinationEntry.Text, englishUSCulture));
                        // Only an account the service reports as valid goes on to
                        // AddFavorit_BankAccount. Otherwise the error label is shown and nothing
                        // is saved.
                        if (wbsResult.IsValid == true)
                        {
                            // The last argument is a fixed identifier string that differs for each
                            // of the three favorite types on this page.
                            if (_Wbs.AddFavorit_BankAccount(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode, HesabDestinationEntry.Text, HesabDescriptionEntry.Text, "5BB1FA6A-0570-47ED-B9CB-DE0516C55450"))
                            {
                                // Static flag on FavoriteListViewModel, set before the page is
                                // popped.
                                FavoriteListViewModel.AddRecord = true;
                                MainThread.BeginInvokeOnMainThread(async () =>
                                {

                                    Btn_SubmitHesabIndicator.IsVisible = false;
                                    Btn_SubmitHesabIndicator.IsBusy = false;
                                    Btn_SubmitHesab.IsEnabled = true;
                                    Btn_SubmitHesabLabel.IsVisible = true;
                                    await Navigation.PopAsync();
                                });
                            }
                            else
                            {
                                // On a failed save the timer is restarted, because the user stays
                                // on the page. The success path does not restart it, as the page
                                // is popped.
                                LogoutTimer.Start();
                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

                                    Btn_SubmitHesabIndicator.IsVisible = false;
                                    Btn_SubmitHesabIndicator.IsBusy = false;
                                    Btn_SubmitHesab.IsEnabled = true;
                                    Btn_SubmitHesabLabel.IsVisible = true;
                                });
                            }

                        }
                        else
                        {
                            LogoutTimer.Start();
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                Btn_SubmitHesabIndicator.IsVisible = false;
                                Btn_SubmitHesabIndicator.IsBusy = false;
                                Btn_SubmitHesab.IsEnabled = true;
                                Btn_SubmitHesabLabel.IsVisible = true;
                                LA_Error_Hesab.IsVisible = true;
                                LA_Error_Hesab.Text = "حساب مقصد اشتباه می باشد";
                            });
                        }
                    }
                }
                catch (Exception)
                {

                    // Any exception from the lookup or the save lands here. It restarts the
                    // countdown and shows a generic error alert.
                    LogoutTimer.Stop();
                    LogoutTimer.Start();

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

                        Btn_SubmitHesabIndicator.IsVisible = false;
                        Btn_SubmitHesabIndicator.IsBusy = false;
                        Btn_SubmitHesab.IsEnabled = true;
                        Btn_SubmitHesabLabel.IsVisible = true;
                    });
                }
            }));
           thead.Start();
        }
        /// <summary>
        /// Checks the card number and then the description. Unlike the account path, it calls
        /// AddFavorit_BankAccount directly, with no lookup first.
        /// </summary>
        private void Btn_SubmitCard_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();

            // A null field is treated as empty, so the check below gets a string and can reject
            // it.
            CardDestinationEntry.Text = (CardDestinationEntry.Text ?? "").ToLower().Replace("-", "").ConvertDigitChar();

            // The card text must pass IsValidIranShetabNumber after dashes are removed and digits
            // are converted.
            if (!CardDestinationEntry.Text.IsValidIranShetabNumber())
            {
                LA_Error_Card.IsVisible = true;
                LA_Error_Card.Text = "شماره کارت اشتباه است";
                LogoutTimer.Start();
                return;
            }

            if (string.IsNullOrWhiteSpace(CardDescriptionEntry.Text))
            {
                LA_Error_Card.IsVisible = true;
                LA_Error_Card.Text = "وارد کردن شرح اجباری است";
                LogoutTimer.Start();
                return;
            }


            Btn_SubmitCardIndicator.IsVisible = true;
            Btn_SubmitCardIndicator.IsBusy = true;
            Btn_SubmitCard.IsEnabled = false;
            Btn_SubmitCardLabel.IsVisible = false;
            // Same threading and UI-restore pattern as the account submit, with the card controls
            // and its own identifier string.
            Thread thead = new Thread((() =>
            {
                try
                {

                    GalridexWBS _Wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    if (_Wbs.AddFavorit_BankAccount(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode, CardDestinationEntry.Text, CardDescriptionEntry.Text, "4922029A-F129-457A-A6C1-F05CE3EE5FCE"))
                    {
                        FavoriteListViewModel.AddRecord = true;
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {

                            Btn_SubmitCardIndicator.IsVisible = false;
                            Btn_SubmitCardIndicator.IsBusy = false;
                            Btn_SubmitCard.IsEnabled = true;
                            Btn_SubmitCardLabel.IsVisible = true;
                            await Navigation.PopAsync();
                        });
                    }
                    else
                    {
                        // Restarts the timer and re-enables the card button after the service
                        // declines the save.
                        LogoutTimer.Start();
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

                            Btn_SubmitCardIndicator.IsVisible = false;
                            Btn_SubmitCardIndicator.IsBusy = false;
                            Btn_SubmitCard.IsEnabled = true;
                            Btn_SubmitCardLabel.IsVisible = true;
                        });
                    }
                }
                catch (Exception)
                {

                    // Exceptions from the save are reported with the same generic alert as a
                    // declined save.
                    LogoutTimer.Stop();
                    LogoutTimer.Start();

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

                        Btn_SubmitCardIndicator.IsVisible = false;
                        Btn_SubmitCardIndicator.IsBusy = false;
                        Btn_SubmitCard.IsEnabled = true;
                        Btn_SubmitCardLabel.IsVisible = true;
                    });
                }
            }));
            thead.Start();
        }

        /// <summary>
        /// Runs on every edit to the Sheba field. It removes separators and every "ir", and trims
        /// the text to the first 24 consecutive digits when there are that many.
        /// </summary>
        private void ShebaDestinationEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            try
            {

                // Lowercasing comes before Replace("ir"), so "IR" or "Ir" typed as a prefix is
                // also removed.
                string ShebaNumber = ShebaDestinationEntry.Text.ConvertDigitChar().Replace("-", "").Replace("_", "").ToLower().Replace("ir", "");
                Regex ParseShebanumber = new Regex(@"[0-9]{24}");
                var strResultShebanumber = ParseShebanumber.Match(ShebaNumber);
                if (strResultShebanumber.Success)
                {
                    ShebaNumber = strResultShebanumber.Value;
                    ShebaDestinationEntry.Text = strResultShebanumber.Value;
                }
                
                if (!string.IsNullOrEmpty(ShebaNumber.ToString()))
                {
                    // At length 6 or 24, the three characters at index 2–4 are read as a bank
                    // code; for example "061234..." gives 12.
                    if (ShebaNumber.ToString().Length == 6 || ShebaNumber.ToString().Length == 24)
                    {
                        // A 6-character text is enough here, because Substring(2, 3) needs only 5
                        // characters.
                        var bank = bankImages.Where(x => x.BankCode == Convert.ToInt32(ShebaNumber.Substring(2, 3))).FirstOrDefault();
                        if (bank != null)
                        {
                            Img_BankSheba.IsVisible = true;
                            Lbl_BankNameSheba.IsVisible = true;
                            Img_BankSheba.Source = "b" + bank.BankCode.ToString() + ".png";
                            Lbl_BankNameSheba.Text = bank.BankName;
                        }

                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Checks the description and then the Sheba number, the reverse of the other two forms,
        /// and saves the number with an "ir" prefix.
        /// </summary>
        private void Btn_SubmitSheba_Clicked(object sender, EventArgs e)
        {

            LogoutTimer.Stop();

            // Leaves the field holding only the digits without the prefix. Removing every "ir"
            // keeps a typed prefix from being doubled when the next line adds it back.
            ShebaDestinationEntry.Text = (ShebaDestinationEntry.Text ?? "").ToLower().Replace("ir", "").ConvertDigitChar();
            // For example, "IR12…" typed by the user becomes "12…" in the field and "ir12…" in
            // ShabaNumber, which is what is checked and sent.
            string ShabaNumber = ("ir" + ShebaDestinationEntry.Text).ToLower();
            if (string.IsNullOrWhiteSpace(ShebaDescriptionEntry.Text))
            {
                LA_Error_Sheba.IsVisible = true;
                LA_Error_Sheba.Text = "وارد کردن شرح اجباری است";
                LogoutTimer.Start();
                return;
            }
            // The check runs on the prefixed, lowercase string, not on the field text.
            if (!ShabaNumber.IsValidIranShebaNumber())
            {
                LA_Error_Sheba.IsVisible = true;
                LA_Error_Sheba.Text = "شماره شبا اشتباه است";
                LogoutTimer.Start();
                return;
            }


            Btn_SubmitShebaIndicator.IsVisible = true;
            Btn_SubmitShebaIndicator.IsBusy = true;
            Btn_SubmitSheba.IsEnabled = false;
            Btn_SubmitShebaLabel.IsVisible = false;
            // The background thread captures ShabaNumber by closure, so it sends the value already
            // checked above.
            Thread thead = new Thread((() =>
            {
                try
                {
                    GalridexWBS _Wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    // The Sheba favorite uses its own fixed identifier string as the last
                    // argument.
                    if (_Wbs.AddFavorit_BankAccount(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode, ShabaNumber, ShebaDescriptionEntry.Text, "C36BBE19-D755-40E1-8EB8-0A48D9D199B9"))
                    {
                        FavoriteListViewModel.AddRecord = true;
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {

                            Btn_SubmitShebaIndicator.IsVisible = false;
                            Btn_SubmitShebaIndicator.IsBusy = false;
                            Btn_SubmitSheba.IsEnabled = true;
                            Btn_SubmitShebaLabel.IsVisible = true;
                            await Navigation.PopAsync();
                        });
                    }
                    else
                    {
                        // A declined save restarts the timer and restores the Sheba button so the
                        // user can retry.
                        LogoutTimer.Start();
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

                            Btn_SubmitShebaIndicator.IsVisible = false;
                            Btn_SubmitShebaIndicator.IsBusy = false;
                            Btn_SubmitSheba.IsEnabled = true;
                            Btn_SubmitShebaLabel.IsVisible = true;
                        });
                    }
                }
                catch (Exception)
                {

                    // An exception during the Sheba save restarts the countdown and shows the
                    // generic error alert.
                    LogoutTimer.Stop();
                    LogoutTimer.Start();

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

                        Btn_SubmitShebaIndicator.IsVisible = false;
                        Btn_SubmitShebaIndicator.IsBusy = false;
                        Btn_SubmitSheba.IsEnabled = true;
                        Btn_SubmitShebaLabel.IsVisible = true;
                    });
                }
            }));
            // The handler returns at once after starting the thread, and the result arrives later
            // on the main thread.
            thead.Start();
        }
    }
}
