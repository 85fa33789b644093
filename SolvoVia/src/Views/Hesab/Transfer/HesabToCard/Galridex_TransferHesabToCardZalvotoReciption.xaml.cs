/*
 * Shows the receipt of a finished account-to-card transfer. The constructor fills the labels from
 * its arguments, finds the destination bank from the card's first six digits, and asks the web
 * service for the source account's new balance. The receipt can be shared either as an image drawn
 * by the service or as plain text. Both are built from Reception() on a background thread, and the
 * UI is updated back on the main thread. The card can also be saved as a favourite. A one-shot
 * session timer, restarted by each button and whenever the page appears, sends the user to a login
 * page when it runs out.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;
using Xamarin.Essentials;
using SolvoVia.ViewModels;
using Xamarin.Forms.Internals;
using SolvoVia.Helper;

namespace SolvoVia.Views.Hesab.Transfer.HesabToCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferHesabToCardZalvotoReciption : AnimationPage
    {
        /// <summary>
        /// Bank entries searched by BIN to choose the destination bank's logo and displayed name.
        /// </summary>
        List<BankImage> bankImages;
        HesabSourceViewModel HesabSourcemodel;
        string DestinationName;
        string _CardNumber;
        long Price;
        string Description;
        string Date;
        string RefID;
        Int64 Karmozd;
        string BankName;
        ZalvotoNovin_BankCardInfo _BankCardInfo;
        CultureInfo englishUSCulture = new System.Globalization.CultureInfo("en-US");
        /// <summary>
        /// One-shot session timer. Because AutoReset is false, each Stop/Start pair below restarts
        /// the full Config.SessionTimeOut countdown instead of letting it fire repeatedly.
        /// </summary>
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        public Galridex_TransferHesabToCardZalvotoReciption(ZalvotoNovin_BankCardInfo BankCardInfo, HesabSourceViewModel Source, string DestinationName, string CardNumber, string BankName, long Price, long karmozd, string Description, string Date, string RefID, List<BankImage> bankImages)
        {
            InitializeComponent();
            // Restarts the session countdown each time the page appears again.
            this.Appearing += Galridex_TransferShebaReciption_Appearing;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            popupnotification.PopupView.ContentTemplate = new DataTemplate(new NotificationTemplate().LoadDataTemplate);
            try
            {
                _BankCardInfo = BankCardInfo;
                this.bankImages = bankImages;
                HesabSourcemodel = Source;
                CurentHesabView.BindingContext = HesabSourcemodel;
                this.DestinationName = DestinationName;
                this._CardNumber = CardNumber;
                this.Price = Price;
                this.Description = Description;
                this.Date = Date;
                this.RefID = RefID;
                this.BankName = BankName;
                this.Karmozd = karmozd;
                Lbl_Description.Text = Description;
                Lbl_Destination.Text = _CardNumber;
                // "n0" with en-US gives comma grouping and no decimals whatever the device
                // culture, so 12000 shows as "12,000".
                Lbl_Karmozd.Text = karmozd.ToString("n0",englishUSCulture);
                Lbl_BankName.Text = BankName;
                Lbl_DestinationName.Text = DestinationName;
                Lbl_Price.Text = Price.ToString("n0",englishUSCulture);
                // Price is divided by 10 before being spelled out in Persian words with the toman
                // unit, so 1,250,000 becomes the words for 125,000. Integer division drops any
                // final digit.
                Lbl_PriceFA.Text = DNTPersianUtils.Core.HumanReadableInteger.NumberToText(Price / 10, DNTPersianUtils.Core.Language.Persian) + " تومان ";
                Lbl_Datetime.Text = Date;
                Lbl_Rahgiri.Text = RefID;
                // BIN is the first six characters of the card number parsed as an int, so
                // "6037991234567890" becomes 603799. A card shorter than six characters or
                // containing non-digits throws here, which jumps to the catch and skips the
                // balance refresh.
                var bankImage = bankImages.Where(x => x.BIN == Convert.ToInt32(CardNumber.Substring(0, 6),englishUSCulture)).FirstOrDefault();
                // When no BIN matches, the image and bank label keep their XAML visibility and the
                // label keeps the BankName argument.
                if (bankImage != null)
                {
                    Img_BankImage.IsVisible = true;
                    Lbl_BankName.IsVisible = true;
                    // The logo file name is built from the bank code, so code 12 gives "b12.png".
                    Img_BankImage.Source = "b" + bankImage.BankCode.ToString() + ".png";
                    Lbl_BankName.Text = bankImage.BankName;
                }
                GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // The balance is fetched again after the transfer so the shared source model shows
                // the amount left.
                var result = galridexWBS.AccountBalance2(Helper.Settings.Username, Helper.Settings.Password, Helper.Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.hesabID,HesabSourcemodel.CurrentHesab.HesabType);
                HesabSourcemodel.CurrentHesab.Mojodi = result.fldMojoodi;
                HesabSourcemodel.CurrentHesab.bardasht = result.bardasht;
                // Copies the new balance to every cached card linked to this account so other
                // screens show the same figure.
                foreach (var item in StaticModels.Cardsource.Where(c => c.HesabID == HesabSourcemodel.CurrentHesab.hesabID))
                {
                    item.Mojodi = HesabSourcemodel.CurrentHesab.Mojodi;
                }
            }
            catch
            {
                // Any failure above, including the balance call, shows a generic system-error
                // alert with a close button.
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation go ahead once the session timer is
            // stopped.
            return false;
        }

        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed fires off the UI thread, so stopping and navigating are marshalled to the
            // main thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                 LogoutTimer.Stop();
                Views.Galridex_LoginPage galridex_LoginPage = new Galridex_LoginPage();
                // Putting the login page beneath the current root and then popping to root leaves
                // the login page as the only page on the stack.
                Navigation.InsertPageBefore(galridex_LoginPage, this.Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        private void Galridex_TransferShebaReciption_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();

        }

        private async void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            // Stop followed by Start restarts the session countdown on user activity.
            LogoutTimer.Stop();
            LogoutTimer.Start();
            // The spinner shows and the button stays disabled with its labels hidden until the
            // share sheet opens or the failure handler runs.
            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;

            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;

            // The service call and file write run on a separate thread so the UI stays responsive.
            System.Threading.Thread thread = new Thread(async () => {
                try
                {
                    GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    // The bank draws the receipt picture; it is saved to the cache folder and shared.
                    System.IO.MemoryStream pic = (System.IO.MemoryStream)galridexWBS.ZalvotoNovin_Report_Hesab_To_CardTransfer(Helper.Settings.Username, Helper.Settings.Password, Helper.Settings.HashDeviceID, Reception());
                    // A new GUID name in the cache folder stops repeated taps from overwriting
                    // each other's images.
                    string fileName = System.IO.Path.Combine(FileSystem.CacheDirectory, Guid.NewGuid() + ".jpg");
                    using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
                    {
                        pic.CopyTo(file);
                    }
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        Btn_GetpicIndicator.IsVisible = false;
                        Btn_GetpicIndicator.IsBusy = false;
                        Btn_Getpic.IsEnabled = true;
                        Btn_Getpic_LB1.IsVisible = true;
                        Btn_Getpic_LB2.IsVisible = true;
                        await Share.RequestAsync(new ShareFileRequest { Title = "رسید انتقال حساب به کارت", File = new ShareFile(fileName) });
                    });
                }
                catch
                {
                    // Any failure from the service call, the stream cast or the file write is
                    // handed to OnGetPicFailed on the main thread.
                    MainThread.BeginInvokeOnMainThread(OnGetPicFailed);
                }
            });
            thread.Start();
        }

        /// <summary>
        /// The receipt as the report route and the text receipt take it.
        /// </summary>
        MobileTransferReception Reception()
        {
            // Money gets thousand separators and the rial unit, so 500000 becomes "500,000 ریال ".
            // PDate and TransferDatetime both take the same Date string.
            return new MobileTransferReception
            {
                From = HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture),
                To = _CardNumber,
                ToName = DestinationName,
                Money = Price.ToString("n0", englishUSCulture) + " ریال ",
                PDate = Date,
                TransferRefrence = RefID,
                TransferDatetime = Date,
                karmozd = Karmozd.ToString("n0", englishUSCulture),
                Description = Description,
                CustomerFullName = Helper.Settings.CustomerName
            };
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

            System.Threading.Thread thread = new Thread(async () =>
            {
                try
                {
                    MobileTransferReception r = Reception();
                    // One field per line. The bank name is read from the label, so it shows the
                    // BIN-matched name when a match was found and the passed name otherwise.
                    string text = Config.CompanyName + "\n"
                        + "نام واریز کننده: " + r.CustomerFullName + "\n"
                        + "حساب مبدا: " + r.From + "\n"
                        + "کارت مقصد: " + r.To + "\n"
                        + "نام گیرنده: " + r.ToName + "\n"
                        + "نام بانک: " + Lbl_BankName.Text + "\n"
                        + "مبلغ: " + r.Money + "\n"
                        + "کارمزد: " + r.karmozd + "\n"
                        + "تاریخ انتقال: " + r.TransferDatetime + "\n"
                        + "کد رهگیری: " + r.TransferRefrence + "\n"
                        + "توضیحات: " + r.Description + "\n";
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        Btn_GetTextIndicator.IsVisible = false;
                        Btn_GetTextIndicator.IsBusy = false;
                        Btn_GetText.IsEnabled = true;
                        Btn_GetText_LB1.IsVisible = true;
                        Btn_GetText_LB2.IsVisible = true;
                        await Share.RequestAsync(new ShareTextRequest { Title = "رسید انتقال حساب به کارت", Text = text });
                    });
                }
                catch
                {
                    // Any failure while building the text is handed to OnGetTextFailed on the main
                    // thread.
                    MainThread.BeginInvokeOnMainThread(OnGetTextFailed);
                }
            });
            thread.Start();
        }

        private void Btn_Favourite_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            try
            {
                GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // Saves the card number under a label made of the destination name and bank name,
                // for example "Ali Melli", along with a fixed identifier string. The popup opens
                // only when the service returns true.
                if (galridexWBS.AddFavorit_BankAccount(Helper.Settings.Username, Helper.Settings.Password, Helper.Settings.HashDeviceID , Helper.Settings.CustomerCode,this._CardNumber.ToString(englishUSCulture), this.DestinationName+" "+this.BankName, "4922029A-F129-457A-A6C1-F05CE3EE5FCE"))
                {
                    popupnotification.IsOpen = true;
                    // A one-shot 5000 ms timer closes the confirmation popup on the main thread.
                    System.Timers.Timer tm = new System.Timers.Timer(5000);
                    tm.AutoReset = false;
                    tm.Start();
                    tm.Elapsed += (a, en) => { MainThread.BeginInvokeOnMainThread(() => { popupnotification.IsOpen = false; }); };
                }
            }
            catch (Exception)
            {
                // A service exception shows the same generic error alert used by the constructor.
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }
        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // Back and Home both stop the session timer and return to the root page without
            // awaiting the navigation.
            Navigation.PopToRootAsync();
        }
        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }
    }
}
