/*
 * Shows one archived loan payment as a receipt page and lets the user share it as an image from a
 * web service or as plain text. The constructor copies the ArchiveListItem into labels and private
 * fields. Reception later turns those fields into the MobileTransferReception that both share
 * handlers use. A one-shot logout timer starts in the constructor and again on each Appearing. It
 * sends the user to a new login page when it fires. Navigation and share handlers stop it, and
 * both share handlers restart it when they finish. The popup region builds a two-column
 * notification grid whose resources come from the page or the application.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Timers;
using DNTPersianUtils.Core;
using FormsControls.Base;
using SolvoVia.Helper;
using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Xamarin.Forms;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_Archive_IPGLoanReciption : AnimationPage
    {

        private string WebServiceUrl, username, password, ReceptionNo;
        public string IpgLoanReceptionNo
        {
            get;set;
        }
        /// <summary>
        /// A fixed culture keeps number formatting independent of the device locale; for example
        /// 1234567 with "n0" gives "1,234,567".
        /// </summary>
        CultureInfo englishUSCulture = new CultureInfo("en-US");
        /// <summary>
        /// Interval is in milliseconds, and AutoReset is false, so each Start gives a single
        /// countdown of Config.SessionTimeOut.
        /// </summary>
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        private string LoanID;
        private string LoanName;
        private long Price;
        private string Description;
        private string Date;
        private string RefID;

        public Galridex_Archive_IPGLoanReciption(ArchiveListItem archiveItem)
        {
            InitializeComponent();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            this.Appearing += (sender, e) => LogoutTimer.Start();

            this.Price = (long)archiveItem.Price;
            // Each chained assignment stores the value in a field for Reception and shows it in a
            // label at the same time.
            this.LoanID = Lbl_Destination.Text = archiveItem.DestinationId;
            this.LoanName = Lbl_DestinationName.Text = archiveItem.DestinationName;
            this.Description = Lbl_Description.Text = archiveItem.Description;
            Lbl_Price.Text = Price.ToString("n0", englishUSCulture);
            // The words are built from a tenth of the amount, in tomans.
            Lbl_PriceFA.Text = HumanReadableInteger.NumberToText(Price / 10, Language.Persian) + " تومان ";
            Date = Lbl_Datetime.Text = archiveItem.PersianDate;
            this.RefID = Lbl_Rahgiri.Text = archiveItem.SanadId.Value.ToString();
        }

        /// <summary>
        /// Elapsed is raised on a thread-pool thread, so navigation is marshalled to the main
        /// thread. The login page goes in below the current root, so PopToRootAsync leaves it as
        /// the only page on the stack.
        /// </summary>
        void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Navigation.InsertPageBefore(new Galridex_LoginPage(), Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        /// <summary>
        /// Returning false lets the default back navigation go ahead. The timer is stopped so it
        /// cannot fire after the page has left.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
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

        /// <summary>
        /// Only money differs between callers. The image path passes the bare number, such as
        /// "1234567", while the text path passes the grouped amount with a currency word.
        /// </summary>
        private MobileTransferReception Reception(string money) => new MobileTransferReception
        {
            From = "واریز از کارت شتاب",
            To = LoanID,
            ToName = LoanName,
            Money = money,
            PDate = Date,
            TransferRefrence = RefID,
            TransferDatetime = Date,
            karmozd = "0",
            Description = Description,
            CustomerFullName = Settings.CustomerName
        };

        /// <summary>
        /// The button is disabled and the busy indicator shown before the background thread starts,
        /// so the user cannot start a second request while one is running.
        /// </summary>
        private void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;
            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;
            Thread th = new Thread(() =>
            {
                bool ok = true;
                // A new GUID name in the cache directory means repeated requests never overwrite
                // an earlier image.
                string fileName = Path.Combine(FileSystem.CacheDirectory, string.Format("{0}.jpg", Guid.NewGuid()));
                try
                {
                    // The web service call and file write run on a separate thread. Any exception
                    // here, including a failed cast of the result to MemoryStream, only sets ok to
                    // false.
                    GalridexWBS wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    MemoryStream report = (MemoryStream)wbs.Report_LoanPayment(Settings.Username, Settings.Password, Settings.HashDeviceID, Reception(Price.ToString(englishUSCulture)));
                    using (FileStream file = new FileStream(fileName, FileMode.Create))
                        report.CopyTo(file);
                }
                catch
                {
                    ok = false;
                }
                // UI changes go back through the main thread. The controls and the timer are
                // restored whether the share succeeded or the error alert was shown.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    if (ok)
                        await Share.RequestAsync(new ShareFileRequest { Title = Title, File = new ShareFile(fileName) });
                    else
                        await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    Btn_GetpicIndicator.IsVisible = false;
                    Btn_GetpicIndicator.IsBusy = false;
                    Btn_Getpic.IsEnabled = true;
                    LogoutTimer.Start();
                    Btn_Getpic_LB1.IsVisible = true;
                    Btn_Getpic_LB2.IsVisible = true;
                });
            });
            th.Start();
        }

        private async void Btn_GetText_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // The money string here is the formatted amount, so the shared text reads like the
            // on-screen price label.
            MobileTransferReception reception = Reception(Price.ToString("n0", englishUSCulture) + " ریال ");
            string Text = Config.CompanyName + "\n";
            Text = Text + "نام پرداخت کننده: " + reception.CustomerFullName + "\n";
            Text = Text + "مبدا: " + reception.From + "\n";
            Text = Text + "شماره وام: " + reception.To + "\n";
            Text = Text + "نام وام: " + reception.ToName + "\n";
            Text = Text + "مبلغ: " + reception.Money + "\n";
            Text = Text + "تاریخ پرداخت: " + reception.TransferDatetime + "\n";
            Text = Text + "کد رهگیری: " + reception.TransferRefrence + "\n";
            Text = Text + "توضیحات: " + reception.Description + "\n";
            // The timer restarts only after the share sheet call has returned.
            await Share.RequestAsync(new ShareTextRequest { Text = Text, Title = "رسید پرداخت قسط" });
            LogoutTimer.Start();
        }

        #region Popup Notification Template

        /// <summary>
        /// The expression-bodied property returns a new DataTemplate on every read, and each
        /// instantiation builds a fresh grid with a fixed 50-unit icon column and a star text
        /// column.
        /// </summary>
        public DataTemplate PopupNotificationTemplate => new DataTemplate(() =>
        {
            var grid = new Grid
            {
                ColumnSpacing = 5
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // FindStaticResource returns null when a key is missing. Casting null to Style or
            // string does not throw, and the label keeps its defaults.
            var iconLabel = new Label
            {
                FontSize = 12,
                Style = (Style)FindStaticResource("ErrorIconLabelStyle"),
                Text = (string)FindStaticResource("Notification"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconLabel, 0);
            grid.Children.Add(iconLabel);

            var Lbl_popupnotification = new Label
            {
                StyleId = "Lbl_popupnotification",
                FontSize = 12,
                TextColor = Color.Black,
                Margin = new Thickness(10, 0),
                FontFamily = "IranSans",
                Text = "شماره کارت مورد نظر به لیست حساب های منتخب اضافه شد",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(Lbl_popupnotification, 1);
            grid.Children.Add(Lbl_popupnotification);

            return grid;
        });

        /// <summary>
        /// Page resources are searched before application resources, so a page-level key with the
        /// same name takes precedence; null is returned when neither has the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        #endregion
    }
}
