/*
 * Shows the receipt page after a transfer by ShebaDestination. The constructor copies the transfer
 * details into fields and labels, picks a bank logo from the destination's bank code, and
 * refreshes the source account's balance through the web service. One shared one-shot timer tracks
 * inactivity, and most handlers stop and restart it. If the timer elapses, the login page is
 * placed under the navigation stack and everything above it is popped. Buttons offer a receipt
 * picture, a receipt text and saving the destination as a favourite; the first two hand their work
 * to background threads.
 */
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;

namespace SolvoVia.Views.Sheba.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Galridex_TransferShebaReciption : AnimationPage
	{
        List<BankImage> bankImages;
        HesabSourceViewModel HesabSourcemodel;
        string DestinationName;
        string ShabaDestination;
        long Price;
        string Description;
        string Date;
        string RefID;
        long Karmozd;
        string BankName;

        CultureInfo englishUSCulture = new CultureInfo("en-US");
        /// <summary>
        /// The timer runs on a thread-pool thread with AutoReset off, so it fires once per Start.
        /// Each Stop followed by Start restarts the full Config.SessionTimeOut countdown.
        /// </summary>
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();

        public Galridex_TransferShebaReciption (HesabSourceViewModel Source, string DestinationName, string ShabaDestination, string BankName, long Price, long karmozd, string Description, string Date, string RefID, List<BankImage> bankImages)
		{
			InitializeComponent ();
            Appearing += Galridex_TransferShebaReciption_Appearing;

            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            try
            {
                this.bankImages = bankImages;

                HesabSourcemodel = Source;
                CurentHesabView.BindingContext = HesabSourcemodel;
                this.DestinationName = DestinationName;
                this.ShabaDestination = ShabaDestination;
                this.Price = Price;
                this.Description = Description;
                this.Date = Date;
                this.RefID = RefID;
                this.BankName = BankName;
                this.Karmozd = karmozd;


                Lbl_Description.Text = Description;
                Lbl_Destination.Text = ShabaDestination;
                // With the en-US culture and "n0", a fee of 1234567 shows as "1,234,567" whatever
                // the device locale is.
                Lbl_Karmozd.Text = karmozd.ToString("n0", englishUSCulture) ;
                Lbl_BankName.Text = BankName;
                Lbl_DestinationName.Text = DestinationName;
                Lbl_Price.Text = Price.ToString("n0", englishUSCulture);
                // Price is divided by ten with integer division before it is spelled out in
                // Persian words. For example, 125000 becomes 12500 in words, followed by the toman
                // suffix.
                Lbl_PriceFA.Text = (Price / 10).NumberToText(Language.Persian) + " تومان ";
                Lbl_Datetime.Text = Date;
                Lbl_Rahgiri.Text = RefID;

                // The three digits after "IR" and the two check digits are parsed as an integer bank
                // code, and the first matching BankImage wins. A string shorter than seven characters,
                // or a non-numeric one, throws here. That skips the balance refresh below and shows the
                // error alert.
                var BankImage = bankImages.Where(x => x.BankCode == Convert.ToInt32(ShabaDestination.Substring(4, 3), englishUSCulture)).FirstOrDefault();
                if (BankImage!=null)
                {
                    Img_BankImage.IsVisible = true;
                    Lbl_BankName.IsVisible = true;
                    // The logo file name is built from the numeric code. Code 17 gives "b17.png",
                    // so a code written with leading zeros loses them.
                    Img_BankImage.Source = "b"+BankImage.BankCode.ToString() +".png";
                    Lbl_BankName.Text = BankImage.BankName;
                }

                GalridexWBS WBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                var acc = WBS.AccountBalance2(Settings.Username, Settings.Password, Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.hesabID, HesabSourcemodel.CurrentHesab.HesabType);
                // The fresh balance is also copied to every cached card that has the same hesabID.
                // This keeps card views showing the same balance as the account.
                HesabSourcemodel.CurrentHesab.Mojodi = acc.fldMojoodi;
                foreach (CardModel card in StaticModels.Cardsource.Where(c => c.HesabID == HesabSourcemodel.CurrentHesab.hesabID))
                {
                    card.Mojodi = HesabSourcemodel.CurrentHesab.Mojodi;
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
            
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation go ahead. The timer is stopped
            // first so it cannot log out from a page that is no longer shown.
            return false;
        }

        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised off the UI thread, so the navigation must be marshalled to the
            // main thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                var LoginPage = new Galridex_LoginPage();
                // The login page is inserted below the current root, so PopToRootAsync leaves it
                // as the only page and every page the session held is removed.
                Navigation.InsertPageBefore(LoginPage, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        private void Galridex_TransferShebaReciption_Appearing(object sender, EventArgs e)
        {
            // This runs again each time the page reappears, for example after returning from a
            // page pushed over it. It starts the countdown again after OnBackButtonPressed or a
            // navigation handler has stopped it.
            LogoutTimer.Start();
        }

        private async void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();

            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;
            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;


            // The receipt picture is fetched off the UI thread; BackgroundWork restores the
            // indicator and button on the main thread whether it succeeds or fails.
            Thread t = new Thread(BackgroundWork);
            t.Start();
        }

        private async void Btn_GetText_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();

            Btn_GetTextIndicator.IsVisible = true;
            Btn_GetTextIndicator.IsBusy = true;
            Btn_GetText.IsEnabled = false;
            Btn_GetText_LB1.IsVisible = false;
            Btn_GetText_LB2.IsVisible = false;

            // This mirrors the picture button. The text receipt is produced on its own thread by
            // BackgroundWork2.
            Thread t = new Thread(BackgroundWork2);
            t.Start();
        }

        private void Btn_Favourite_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();

            try
            {
                GalridexWBS WBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // The favourite is labelled with the destination name, a space and the BankName
                // passed to the constructor. The logo lookup only overwrites the label's text, so
                // its bank name is not used here. This web call runs on the UI thread.
                var acc = WBS.AddFavorit_BankAccount(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode, ShabaDestination.ToString(englishUSCulture), DestinationName + " " + BankName, "C36BBE19-D755-40E1-8EB8-0A48D9D199B9");
                if (acc == true)
                {
                    popupnotification.IsOpen = true;
                    // The success popup closes itself after 5000 ms. Closing it is marshalled to
                    // the main thread because this timer also fires on a pool thread.
                    var popuptimer = new System.Timers.Timer(5000);
                    popuptimer.AutoReset = false;
                    popuptimer.Start();
                    popuptimer.Elapsed += new System.Timers.ElapsedEventHandler((s, en) =>
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            popupnotification.IsOpen = false;
                        });
                    });
                }
            }
            catch (System.Exception ex)
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // Back and Home do the same thing: they stop the session timer and return to the root
            // page.
            Navigation.PopToRootAsync();
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }
    }
}
