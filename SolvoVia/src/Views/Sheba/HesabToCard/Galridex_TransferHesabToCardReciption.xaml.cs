/*
 * Shows the receipt page for a finished transfer from an account to a card. The constructor copies
 * the transfer details into labels and picks the bank logo from the destination. It also fetches a
 * new balance for the source account and copies it to the cached cards of that account. A one-shot
 * session timer starts on construction, restarts on Appearing and on each button press, and sends
 * the user to a login page when it elapses. The picture and text buttons start their work on
 * background threads, and the favourite button saves the destination through the web service.
 */
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.PopupLayout;
using System.Timers;
using Xamarin.Essentials;
using DNTPersianUtils.Core;
using FormsControls.Base;

namespace SolvoVia.Views.Sheba.HesabToCard
{
    /// <summary>
    /// Class for Galridex_TransferHesabToCardReciption.xaml 
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferHesabToCardReciption : AnimationPage
    {
        /// <summary>
        /// These fields keep the constructor arguments for the handlers below; ShabaDestination is
        /// later replaced with the card number, and that value is what the favourite button sends.
        /// </summary>
        private System.Collections.Generic.List<BankImage> bankImages;
        SolvoVia.ViewModels.HesabSourceViewModel HesabSourcemodel;
        string DestinationName, ShabaDestination;
        long Price;
        string Description, Date, RefID;
        long Karmozd;
        string BankName;
        CardInfo _CardInfo;

        System.Timers.Timer LogoutTimer = new System.Timers.Timer();

        /// <summary>
        /// The "n0" formats below use this culture to give comma grouping with no decimals, e.g.
        /// 1250000 becomes "1,250,000".
        /// </summary>
        System.Globalization.CultureInfo englishUSCulture = new System.Globalization.CultureInfo("en-US");

        public Galridex_TransferHesabToCardReciption(CardInfo CardInfo, SolvoVia.ViewModels.HesabSourceViewModel Source, string DestinationName, string ShabaDestination, string BankName, long Price, long karmozd,
             string Description, string Date, string RefID, System.Collections.Generic.List<BankImage> bankImages)
        {
            InitializeComponent();
            Appearing += Galridex_TransferShebaReciption_Appearing;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            // AutoReset is false, so the timer fires once per Start; calling Stop then Start in
            // the handlers restarts the full SessionTimeOut countdown.
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            try
            {
                this._CardInfo = CardInfo;
                this.bankImages = bankImages;
                this.HesabSourcemodel = Source;
                this.CurentHesabView.BindingContext = HesabSourcemodel;
                this.DestinationName = DestinationName;
                this.ShabaDestination = ShabaDestination;
                this.Price = Price;
                this.Description = Description;
                this.Date = Date;
                this.RefID = RefID;
                this.BankName = BankName;
                this.Karmozd = karmozd;

                Lbl_Description.Text = Description;
                Lbl_Destination.Text = _CardInfo.CardNumber;
                Lbl_Karmozd.Text = karmozd.ToString("n0", englishUSCulture);
                Lbl_BankName.Text = BankName;
                Lbl_DestinationName.Text = DestinationName;
                Lbl_Price.Text = Price.ToString("n0", englishUSCulture);
                // Integer division drops the last digit, e.g. 125005 becomes 12500, which is
                // written out in Persian words before the currency word.
                Lbl_PriceFA.Text = (Price / 10L).NumberToText(Language.Persian) + " تومان ";

                Lbl_Datetime.Text = Date;
                Lbl_Rahgiri.Text = RefID;
                // Characters at index 2 to 4 of the destination are parsed as an integer and
                // matched to BankCode, e.g. "IR017…" gives 17; a shorter or non-numeric string
                // throws and ends in the catch alert.
                var bank = bankImages.Where(x => x.BankCode == Convert.ToInt32(ShabaDestination.Substring(2, 3), englishUSCulture)).FirstOrDefault();
                if (bank != null)
                {
                    Img_BankImage.IsVisible = true;
                    Lbl_BankName.IsVisible = true;
                    // The logo file name is built from the matched code, e.g. 17 gives "b17.png".
                    Img_BankImage.Source = $"b{bank.BankCode}.png";
                    Lbl_BankName.Text = bank.BankName;
                }

                GalridexWBS objWbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // This web service call runs synchronously on the UI thread while the page is
                // being built.
                var CurrentHesab = objWbs.AccountBalance2(Settings.Username, Settings.Password,
                    Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.hesabID, HesabSourcemodel.CurrentHesab.HesabType);

                HesabSourcemodel.CurrentHesab.Mojodi = CurrentHesab.fldMojoodi;

                // Every cached card that belongs to the same account gets the new balance, so
                // other pages show matching figures.
                foreach (var item in StaticModels.Cardsource.Where(c => c.HesabID == HesabSourcemodel.CurrentHesab.hesabID))
                {
                    item.Mojodi = HesabSourcemodel.CurrentHesab.Mojodi;
                }
                this.ShabaDestination = _CardInfo.CardNumber;
            }
            catch
            {
                // Any exception in the setup above, from formatting, parsing or the service, lands
                // here; the alert is not awaited.
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation go ahead once the timer is stopped.
            return false;
        }

        private void LogoutTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so the navigation is marshalled to the
            // main thread.
            MainThread.BeginInvokeOnMainThread(new Action(async () =>
            {
                LogoutTimer.Stop();
                var page = new Galridex_LoginPage();

                // Putting the login page below the first page of the stack makes PopToRootAsync
                // end on the login page.
                this.Navigation.InsertPageBefore(page, this.Navigation.NavigationStack[0]);

                await this.Navigation.PopToRootAsync();

            }));
        }
        private void Galridex_TransferShebaReciption_Appearing(object sender, EventArgs e)
        {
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
            // The work runs off the UI thread, and GenerateReceptionPictureMethod restores the
            // button state through the main thread at the end.
            System.Threading.Thread th = new System.Threading.Thread(GenerateReceptionPictureMethod);
            th.Start();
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
            // Like the picture button, the text work runs on its own thread after the button has
            // been disabled.
            System.Threading.Thread th = new System.Threading.Thread(Btn_GetTextMethod);
            th.Start();
        }

        private void Btn_Favourite_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            try
            {

                GalridexWBS objWbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // The call returns true on success, and only then is the confirmation popup shown.
                if (objWbs.AddFavorit_BankAccount(Settings.Username, Settings.Password,
                    Settings.HashDeviceID, Settings.CustomerCode, ShabaDestination.ToString(englishUSCulture), $"{DestinationName} {BankName}",
                    "4922029A-F129-457A-A6C1-F05CE3EE5FCE"))
                {
                    popupnotification.IsOpen = true;
                    // A one-shot five-second timer closes the popup; its Elapsed runs off the UI
                    // thread, hence the main-thread call.
                    System.Timers.Timer t = new Timer(5000)
                    {
                        AutoReset = false
                    };
                    t.Start();
                    t.Elapsed += (a, en) =>
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            popupnotification.IsOpen = false;
                        });
                    };
                }
            }
            catch (Exception)
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            // The timer is stopped before leaving, so it cannot fire a logout after the page has
            // been popped.
            LogoutTimer.Stop();
            this.Navigation.PopToRootAsync();
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            this.Navigation.PopToRootAsync();
        }
    }
}
