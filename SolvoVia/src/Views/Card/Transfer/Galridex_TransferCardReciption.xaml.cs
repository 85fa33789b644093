/*
 * Shows the receipt page for a finished card-to-card transfer. The constructor fills the labels
 * from its arguments, picks a bank logo from the destination card number, and refreshes the source
 * account's balance through the web service into the shared static card list. A one-shot session
 * timer starts when the page is built and again each time it appears; when it fires, the user is
 * sent back to a fresh login page. The back and home actions stop the timer and pop to the
 * navigation root. LoadDataTemplate builds the layout for a popup notification.
 */
using FormsControls.Base;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using SolvoVia.ViewModels;

using Syncfusion.XForms.PopupLayout;


using Syncfusion.XForms.ComboBox;


namespace SolvoVia.Views.Card.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferCardReciption : AnimationPage
    {
        /// <summary>
        /// Holds the source card's view model; it is both the binding context of the card view and
        /// the source of the account ID and type used for the balance refresh.
        /// </summary>
        CardSourceViewModel CardSourcemodel;
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        System.Globalization.CultureInfo englishUSCulture = new System.Globalization.CultureInfo("en-US");

        public Galridex_TransferCardReciption(CardSourceViewModel Source, string DestinationName, string CardDestination, string BankName, long Price, long Karmozd, string Description, string Date, string RefID, System.Collections.Generic.List<BankImage> bankImages)
        {
            InitializeComponent();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            // Timer intervals are in milliseconds; with AutoReset off, the timer fires once per
            // Start.
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            Appearing += (s, e) => LogoutTimer.Start();
            try
            {
                CardSourcemodel = Source;
                CurentCardView.BindingContext = CardSourcemodel;
                Lbl_Destination.Text = CardDestination;
                Lbl_DestinationName.Text = DestinationName;
                Lbl_BankName.Text = BankName;
                Lbl_Price.Text = Price.ToString("n0", englishUSCulture);
                // The price is divided by 10 before being spelled out in Persian with a toman
                // suffix. Integer division drops the remainder, so a Price of 1,250,005 is spelled
                // as 125,000.
                Lbl_PriceFA.Text = DNTPersianUtils.Core.HumanReadableInteger.NumberToText(Price / 10, DNTPersianUtils.Core.Language.Persian) + " تومان ";
                Lbl_Karmozd.Text = Karmozd.ToString("n0", englishUSCulture);
                Lbl_Description.Text = Description;
                Lbl_Datetime.Text = Date;
                Lbl_Rahgiri.Text = RefID;
                // The first six digits of the destination card pick the bank logo.
                var bank = bankImages.FirstOrDefault(x => x.BIN == System.Convert.ToInt32(CardDestination.Substring(0, 6), englishUSCulture));
                if (bank != null)
                    Img_BankImage.Source = "b" + bank.BankCode + ".png";
                // The source card's account balance is read again and copied to every card on it.
                GalridexWBS WBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                var acc = WBS.AccountBalance2(Helper.Settings.Username, Helper.Settings.Password, Helper.Settings.HashDeviceID, CardSourcemodel.CurrentCard.HesabID, CardSourcemodel.CurrentCard.HesabType);
                // Matching on HesabID rather than on the card itself updates every card that
                // shares the account with the same balance value.
                foreach (CardModel card in StaticModels.Cardsource.Where(c => c.HesabID == CardSourcemodel.CurrentCard.HesabID))
                    card.Mojodi = acc.fldMojoodi;
            }
            catch
            {
                // The alert is not awaited, so the constructor returns while it is still showing.
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        /// <summary>
        /// Returning false lets the default back navigation go ahead; the timer is stopped first so
        /// it cannot fire after the page is gone.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }

        private void LogoutTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed runs off the UI thread, so the navigation work is moved to the main thread.
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                // The login page is inserted below the current root, and PopToRootAsync then
                // leaves it as the only page. For example, [Home, Transfer, Receipt] becomes
                // [Login, Home, Transfer, Receipt] and then [Login].
                Navigation.InsertPageBefore(new Galridex_LoginPage(), Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        private void Btn_Back_Clicked(object sender, System.EventArgs e)
        {
            LogoutTimer.Stop();
            // The pop is not awaited; the home button does exactly the same.
            Navigation.PopToRootAsync();
        }

        private void Btn_Home_Clicked(object sender, System.EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }

        /// <summary>
        /// NotificationLayout of Popup
        /// </summary>
        public DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                Grid grid = null;

                Label iconLabel = null;

                grid = new Grid { ColumnSpacing = 5 };
                // A fixed 50-unit column holds the icon, and the star column gives the message all
                // the remaining width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);

                iconLabel = new Label()
                {
                    FontSize = 12
                };
                iconLabel.Style = (Style)Application.Current.Resources["ErrorIconLabelStyle"];
                iconLabel.Text = (string)Application.Current.Resources["Notification"];

                iconLabel.VerticalOptions = LayoutOptions.Center;
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                grid.Children.Add(iconLabel, 0, 0);

                Label lbl = new Label() { FontSize = 12, TextColor = Color.Black, Margin = new Thickness(10, 0), Text = "شماره کارت مورد نظر به لیست حساب های منتخب اضافه شد", VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, FontFamily = "IranSans", };
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification", lbl);
                if (lbl.StyleId == null)
                {
                    lbl.StyleId = "Lbl_popupnotification";
                }
                // Setting the column before Add places the label in column 1, row 0, next to the
                // icon.
                lbl.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(lbl);

                return grid;
            });
        }
    }
}
