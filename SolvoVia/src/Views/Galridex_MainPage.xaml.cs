/*
 * Runs a main screen with card, account and loan carousels. The parameterless constructor starts a
 * one-shot session timer, shows or hides buttons and the card tab from Config.MenuAccess, binds
 * three carousel view models, and loads cards or accounts on a background thread while a shimmer
 * shows. Back presses, tab changes, Appearing and logout clicks restart the session timer; when it
 * fires, the page is replaced by a new login page. Back and logout set ConfirmAction to ExitApp
 * and open the shared confirmation popup instead of leaving, and the fingerprint button opens the
 * same popup with a fingerprint action. Code on background threads and in timer callbacks reaches
 * controls only through MainThread.BeginInvokeOnMainThread.
 */
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using SolvoVia.Views.IPG;
using SolvoVia.Views.Loan;
using Plugin.Fingerprint;
using System;
using System.Net.Http;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_MainPage : ContentPage
    {
        /// <summary>
        /// Set just before PopupnoComfirmExit is opened, so it records which action that one shared
        /// popup was opened for: ExitApp, ActiveFingerPrint or DeActiveFingerPrint.
        /// </summary>
        ConfirmType ConfirmAction;
        /// <summary>
        /// Set before popupAlert opens in FingerprintActive, recording which fingerprint message
        /// the alert was opened for.
        /// </summary>
        MessageType PopupMessageType;
        /// <summary>
        /// One-shot session timer: AutoReset is false, so it fires once per Start, and a Stop
        /// followed by Start begins the full Config.SessionTimeOut interval again.
        /// </summary>
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        /// <summary>
        /// Each carousel view model is bound to one rotator in the constructor and refilled later
        /// by GetCards, GetHesab or GetVams on background threads.
        /// </summary>
        CarouselVamViewModel VamsViewModel = new CarouselVamViewModel();
        CarouselCardViewModel cardviewmodel = new CarouselCardViewModel();
        CarouselHesabViewModel HesabviewModel = new CarouselHesabViewModel();
        /// <summary>
        /// Runs none of the timer, control or data setup of the parameterless constructor; it only
        /// pushes a Galridex_IPGHesabConfirm page built from PayRequestID, without awaiting the
        /// push.
        /// </summary>
        public Galridex_MainPage(Guid PayRequestID)
        {


            Galridex_IPGHesabConfirm _Galridex_IPGHesabConfirm = new Galridex_IPGHesabConfirm(PayRequestID);
            Navigation.PushAsync(_Galridex_IPGHesabConfirm);
        }
        public Galridex_MainPage()
        {
            // The handler is attached before Start, so the first expiry is never missed; the
            // interval is read as milliseconds by System.Timers.Timer.
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            InitializeComponent();
            
            // The label text depends on the stored welcome-message setting, so the button caption
            // matches that setting when the page opens.
            if (!SolvoVia.Helper.Settings.ShowWelComeMessage)
            {
                LB_BTN_WelcomeMessage.Text = "فعال کردن پیامک\n ورود";
            }
            else
            {
                LB_BTN_WelcomeMessage.Text = "غیرفعال کردن پیامک \nورود";
            }

            // This default from Config can be overridden below if Config.MenuAccess contains the
            // mobile_menu_btn_virtualcounter entry.
            Btn_VirtualCounter.IsVisible   = Config.EnableVirtualCounter;
            LA_VirtualCounter_Vam.Text = Config.Mobile_PishKhanUrl_Text;

            this.Appearing += Galridex_MainPage_Appearing;

            rotatorCard.BindingContext = cardviewmodel;
            rotatorVam.BindingContext = VamsViewModel;
            rotatorHesab2.BindingContext = HesabviewModel;
            // Each carousel item gets a freshly built template; the loan carousel uses
            // LoadLoanCardTemplate as its factory.
            rotatorCard.ItemTemplate = new DataTemplate(() => new CardTemplate().LoadDataTemplate());
            rotatorHesab2.ItemTemplate = new DataTemplate(() => new HesabTemplate().LoadDataTemplate());
            rotatorVam.ItemTemplate = new DataTemplate(LoadLoanCardTemplate);

            // Only the listed KeyCaption values change anything; other keys fall through the
            // switch, and if a key repeats, its last entry wins.
            foreach (var item in Config.MenuAccess)
            {
                switch (item.KeyCaption)
                {
                    case "mobile_menu_tab_card":
                        // The branch chosen here sets Config.EbanleCardMenu, which the loading
                        // thread below reads to decide whether to fetch cards or accounts.
                        if (item.Active == true)
                        {
                            ShimmerCard.IsActive = true;
                            Config.EbanleCardMenu = true;
                        }
                        else
                        {
                            // With the card tab hidden, only three headers are shown and the
                            // account shimmer starts instead, because accounts are what get loaded
                            // first.
                            MainTabView.VisibleHeaderCount = 3;
                            this.MainTabView.Items[0].IsVisible = false;
                            ShimmerCard.IsActive = false;
                            ShimmerHesab.IsActive = true;
                            Config.EbanleCardMenu = false;
                        }
                            break;
                    case "mobile_menu_btn_mojodicard":
                        Btn_MojodiCard.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_transfercarttocart":
                        Btn_TransferCartToCart.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_getotp2card":
                        Btn_GetOtp2Card.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_lockcard":
                        Btn_LockCard.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_newcard":
                        Btn_NewCard.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_mojodihesab":
                        Btn_MojodiHesab.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_hesabyransfer":
                        Btn_HesabTransfer.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_khardeshhesab":
                        Btn_khardeshHesab.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_shabatransfer":
                        Btn_ShabaTransfer.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_ipghesab":
                        Btn_IPGHesab.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_billpayment":
                        Btn_BillPayment.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_hesabtocard":
                        Btn_HesabToCard.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_loanpayment":
                        Btn_LoanPayment.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_loanlist":
                        Btn_LoanList.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_loanpaymentforothers":
                        Btn_LoanPaymentForOthers.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_ipggvam":
                        Btn_IPGGVAM.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_activefingerprint":
                        Btn_ActiveFingerprint.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_changepassword":
                        Btn_ChangePassword.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_favorites":
                        Btn_Favorites.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_welcomemessage":
                        Btn_WelcomeMessage.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_virtualcounter":
                        Btn_VirtualCounter.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_archive":
                        Btn_Archive.IsVisible = item.Active;
                        break;
                    case "mobile_menu_btn_Instantloan":
                        Btn_Instantloan.IsVisible = item.Active;
                        break;
                }
            }

            // Started only after the menu loop, so Config.EbanleCardMenu already holds this page's
            // value; if MenuAccess has no card entry, it keeps whatever value it had before.
            System.Threading.Thread ThOthers = new System.Threading.Thread(() =>
            {
                if (Config.EbanleCardMenu) {
                  cardviewmodel.GetCards();
                    // The fetch runs off the main thread, so the shimmer is switched off through
                    // the main thread once the fetch call returns.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        ShimmerCard.IsActive = false;
                    });
                }
                else
                {
                    HesabviewModel.GetHesab();
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        ShimmerHesab.IsActive = false;
                    });
                }
            });
            ThOthers.Start();

            // The fingerprint button caption follows the stored setting, the same way
            // FingerprintActive updates it after a toggle.
            if (SolvoVia.Helper.Settings.IsFingerPrintEnable)
            {
                Lbl_FingerPrintBtn.Text = "غیر فعال سازی اثر انگشت";
            }
            else
            {
                Lbl_FingerPrintBtn.Text = "فعال سازی اثر انگشت";
            }

            // CustomerCode is turned into text with ToString before it is shown.
            Lbl_CustomerID.Text = SolvoVia.Helper.Settings.CustomerCode.ToString();
            Lbl_CustomerName.Text = SolvoVia.Helper.Settings.CustomerName;
            this.MainTabView.SelectionChanged += MainTabView_SelectionChanged;
           
            GetAvatarImageAsync();

            // The popup opens only when both the Config switch and the user setting are on; the
            // one-second sleep runs on this thread, not the UI thread.
            System.Threading.Thread thWelcome = new System.Threading.Thread(async () =>
            {
                if (Config.EbanleWelcomeMassage && SolvoVia.Helper.Settings.ShowWelComeMessage)
                {
                    System.Threading.Thread.Sleep(1000);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        popupWelcome.IsOpen = true;
                    });
                    // WelcomeMassageTime is in seconds and becomes milliseconds here; for example,
                    // 5 gives a 5000 ms one-shot timer that closes the popup.
                    Timer TimerWelcome = new Timer(Config.WelcomeMassageTime*1000) { AutoReset = false };
                    TimerWelcome.Start();
                    // Timer callbacks run off the main thread, so the close is sent back to the
                    // main thread.
                    TimerWelcome.Elapsed += delegate (object obj, ElapsedEventArgs en)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            popupWelcome.IsOpen = false;
                        });
                    };
                }
            });            
            thWelcome.Start();
        }

        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a worker thread, while navigation must run on the main thread,
            // so the whole logout is posted there.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                // The login page goes in under this page first, then this page and any sub-pages
                // under the top one are removed, so popping the top page shows login; back cannot
                // return to the main page.
                var loginPage = new Galridex_LoginPage();
                Navigation.InsertPageBefore(loginPage, this);
                // For example, a stack of A, Main, Sub becomes A, login, Main, Sub after the
                // insert; the loop removes Main and stops because login is second from top, and
                // PopAsync then pops Sub, leaving A, login. If Main is on top, the loop removes
                // nothing and Main itself is popped.
                while (Navigation.NavigationStack.Count > 1 && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] != loginPage)
                    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                await Navigation.PopAsync(true);
            });
        }

        protected override bool OnBackButtonPressed()
        {
            // Any back press counts as activity, so the session countdown restarts from the full
            // interval.
            LogoutTimer.Stop();
            LogoutTimer.Start();
            try
            {
                ConfirmAction = ConfirmType.ExitApp;
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PopupnoComfirmExit.IsOpen = true;
                });
            }
            catch
            {
            }
            // Returning true tells Xamarin.Forms the press was handled, so the page stays; leaving
            // is left to the confirmation popup.
            return true;
        }

        private async void Galridex_MainPage_Appearing(object sender, EventArgs e)
        {
            // Interval and AutoReset are set again on every appearance, so a changed
            // Config.SessionTimeOut applies from the next countdown.
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
        }

        void MainTabView_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            // Index 1 reloads accounts and index 2 reloads loans each time that tab is selected;
            // index 0 triggers no reload here.
            if (e.Index == 1)
            {
                ShimmerHesab.IsActive = true;
                // The fetch blocks this worker thread instead of the UI, and the shimmer is
                // cleared on the main thread when it returns.
                System.Threading.Thread t = new System.Threading.Thread(() =>
                {
                    HesabviewModel.GetHesab();
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        ShimmerHesab.IsActive = false;
                    });
                });
                t.Start();
            }
            else if (e.Index == 2)
            {
                ShimmerVam.IsActive = true;
                System.Threading.Thread t = new System.Threading.Thread(() =>
                {
                    VamsViewModel.GetVams();
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        ShimmerVam.IsActive = false;
                    });
                });
                t.Start();
            }
            // Every tab change, including to index 0, restarts the session countdown.
            LogoutTimer.Stop();
            LogoutTimer.Start();
        }

        public async void GetAvatarImageAsync()
        {
            // Both the try path and the catch path set the same embedded placeholder resource on
            // all four avatar controls, so the result is always the placeholder.
            System.Threading.Thread thAvatar = new System.Threading.Thread(async () =>
            {
                try
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Avv_User.ImageSource = ImageSource.FromResource("SolvoVia.Resources.ImagesNoPhoto.png");
                        Avv_User2.ImageSource = ImageSource.FromResource("SolvoVia.Resources.ImagesNoPhoto.png");
                        Avv_User1.ImageSource = ImageSource.FromResource("SolvoVia.Resources.ImagesNoPhoto.png");
                        Avv_User3.ImageSource = ImageSource.FromResource("SolvoVia.Resources.ImagesNoPhoto.png");
                    });
                }
                catch (Exception)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Avv_User.ImageSource = ImageSource.FromResource("SolvoVia.Resources.ImagesNoPhoto.png");
                        Avv_User2.ImageSource = ImageSource.FromResource("SolvoVia.Resources.ImagesNoPhoto.png");
                        Avv_User1.ImageSource = ImageSource.FromResource("SolvoVia.Resources.ImagesNoPhoto.png");
                        Avv_User3.ImageSource = ImageSource.FromResource("SolvoVia.Resources.ImagesNoPhoto.png");
                    });
                }
            });
            thAvatar.Start();
        }

        #region "FingerPrint"
        void Btn_FingerPrintEnable_Clicked(System.Object sender, System.EventArgs e)
        {
            if (SolvoVia.Helper.Settings.IsFingerPrintEnable)
            {
                // The pending action is the opposite of the current setting, so confirming it
                // toggles the fingerprint option.
                ConfirmAction = ConfirmType.DeActiveFingerPrint;
            }
            else
            {
                ConfirmAction = ConfirmType.ActiveFingerPrint;
            }
            // The countdown is stopped but not restarted here, so while the popup stays open the
            // session cannot expire until something else starts the timer again.
            LogoutTimer.Stop();
            PopupnoComfirmExit.IsOpen = true;
        }

         /// <summary>
         /// Sets control properties directly and opens popups, so it has to be called on the main
         /// thread.
         /// </summary>
         public void FingerprintActive()
        {
            try
            {
                // Blocks until the plugin reports availability; when it reports false, nothing
                // changes and no message is shown.
                var val = CrossFingerprint.Current.IsAvailableAsync(false).Result;
                if (val)
                {
                    // The stored setting is flipped first, and the caption and message below
                    // follow its new value.
                    Helper.Settings.IsFingerPrintEnable = !Helper.Settings.IsFingerPrintEnable;
                    if (Helper.Settings.IsFingerPrintEnable)
                    {
                        PopupMessageType = MessageType.FingerPrintActive;
                        Lbl_FingerPrintBtn.Text = "غیر فعال سازی اثر انگشت";
                        PopupnoComfirmExit.IsOpen = false;
                        popupAlert.IsOpen = true;
                        // The alert closes itself after 2000 ms; the timer callback posts the
                        // close to the main thread.
                        Timer TimerPamele = new Timer(2000) { AutoReset = false };
                        TimerPamele.Start();
                        TimerPamele.Elapsed += delegate (object obj, ElapsedEventArgs en)
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                popupAlert.IsOpen = false;
                            });
                        };
                    }
                    else
                    {
                        // Same flow as the branch above but for the disabled state: caption, popup
                        // close and a two-second alert.
                        PopupMessageType = MessageType.FingerPrintInactive;
                        Lbl_FingerPrintBtn.Text = "فعال سازی اثر انگشت";
                        PopupnoComfirmExit.IsOpen = false;
                        popupAlert.IsOpen = true;
                        Timer TimerPamele = new Timer(2000) { AutoReset = false };
                        TimerPamele.Start();
                        TimerPamele.Elapsed += delegate (object obj, ElapsedEventArgs en)
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                popupAlert.IsOpen = false;
                            });
                        };
                    }
                }
            }
            catch
            {
                // Any exception during the check or toggle ends here with a generic alert; the
                // setting may already have been flipped if the failure came after that step.
                this.DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        #endregion

        #region "PopupComfirmExit"

        /// <summary>
        /// Logout does not leave the page; it records ExitApp as the pending action and opens the
        /// confirmation popup.
        /// </summary>
        async void Btn_Logout_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Clicking logout counts as activity, so the session countdown restarts while the
                // confirmation popup is open.
                LogoutTimer.Stop();
                LogoutTimer.Start();
                ConfirmAction = ConfirmType.ExitApp;
                // The popup is opened through the main thread in the same way as in
                // OnBackButtonPressed, since both set ExitApp and reuse the one popup.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PopupnoComfirmExit.IsOpen = true;
                });
            }
            catch
            {
                // Only reached if something in the try block throws; the generic error alert is
                // awaited before the handler returns.
                await this.DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }
        #endregion

    }
}
