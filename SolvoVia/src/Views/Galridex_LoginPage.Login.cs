
/*
 * Drives the login screen. The constructor shows the saved username, then uses a background thread
 * to ask the web service for the latest version, a message and the pre-login menu switches, and
 * opens the update popup if the server is ahead. A login, from the button or from a confirmed
 * fingerprint, runs on its own thread. On success it stores the customer in Settings and swaps
 * this page for the dashboard; otherwise it opens an error popup. The alert and login-error texts
 * are kept in two fields and copied into the popups' code-built templates through their named
 * labels when those popups open.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;


using RestSharp;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Essentials;
using FormsControls.Base;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Buttons;

namespace SolvoVia.Views
{
    public partial class Galridex_LoginPage : AnimationPage
    {
        public Galridex_LoginPage()
        {
            InitializeComponent();
            Lbl_Version.Text = "Version: " + AppInfo.VersionString;
            Btn_PishkhanLabel.Text = Config.Mobile_PishKhanUrl_Text;
            Btn_Pishkhan.IsVisible = Config.EnableVirtualCounter;
            UsernameEntry.Text = Settings.Username;
            // Every logout and session timeout comes back here: App ignores a gateway link until the next login.
            Settings.IsLogin = false;

            // The version, the server's message and the menu switches are read off the UI thread.
            Thread thread = new Thread(() =>
            {
                try
                {
                    // Each background thread builds its own GalridexWBS from the Config
                    // credentials and URL; none is shared between threads.
                    GalridexWBS wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    double lastVersion = wbs.GetMobileLastVersion();
                    string message = wbs.GetMesageInfo(AppInfo.VersionString);
                    // Config.MenuAccess is assigned from this background thread, not inside the
                    // main-thread callback below.
                    Config.MenuAccess = wbs.MobileMenuBeforLogin();
                    // The server's version is a double ("1.2"), compared with major.minor of the app.
                    double appVersion = double.Parse(string.Join(".", AppInfo.VersionString.Split('.').Take(2)), CultureInfo.InvariantCulture);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Lbl_Message.Text = message;
                        // For app version 2.3.1, Take(2) gives "2.3", so appVersion is 2.3. A
                        // server value of 2.4 opens the popup; an equal 2.3 does not.
                        PopupCheckVersion.IsOpen = lastVersion > appVersion;
                    });
                }
                catch (Exception)
                {
                    // Any failure in the calls above, including a version string that does not
                    // parse, shows the network error popup. Lbl_Message and the update popup are
                    // then left unchanged.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        PopupNetworkError.IsOpen = true;
                    });
                }
            });
            thread.Start();
        }

        /// <summary>
        /// The text the alert popup shows, and the server's reason of a refused login.
        /// </summary>
        string AlertMessage;
        /// <summary>
        /// LoginError is only set on a refused login and is not cleared by a later success.
        /// </summary>
        string LoginError;

        /// <summary>
        /// Closes the login-error popup; LoadErrorLoginTemplate wires its button to this handler.
        /// </summary>
        private void Btn_Update_Clicked(object sender, EventArgs e)
        {
            popupLayout.IsOpen = false;
        }

        private void Btn_Login_Clicked(object sender, EventArgs e)
        {
            // A username made only of spaces is refused here. The password only has to be
            // non-empty, so a password of spaces is still hashed and sent.
            if (string.IsNullOrWhiteSpace(UsernameEntry.Text))
            {
                AlertMessage = "نام کاربری را وارد نمایید";
                popupAlert.IsOpen = true;
                return;
            }
            if (string.IsNullOrEmpty(PasswordEntry.Text))
            {
                AlertMessage = "کلمه عبور را وارد نمایید";
                popupAlert.IsOpen = true;
                return;
            }
            // The username is trimmed and the password hashed before Login, so Settings keeps the
            // trimmed name and the hash, never the typed password.
            Login(UsernameEntry.Text.Trim(), UserUtility.GenerateMD5(PasswordEntry.Text));
        }

        /// <summary>
        /// Logs in with the MD5 of the password. On success the customer is kept in Settings, the
        /// previous customer's lists are dropped and the dashboard replaces this page.
        /// </summary>
        private void Login(string username, string md5Password)
        {
            // The button stays disabled and the waiting popup open until one of the three
            // main-thread callbacks below resets them, so it cannot be tapped again while a
            // request is running.
            Btn_Login.IsEnabled = false;
            popupWaitingLogin.IsOpen = true;
            Thread thread = new Thread(() =>
            {
                try
                {
                    GalridexWBS wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    AuthenticateResponse response = wbs.MobileAuthentication(username, md5Password, Settings.HashDeviceID, Settings.AppVersion);
                    if (response.Success)
                    {
                        Settings.Username = username;
                        Settings.Password = md5Password;
                        Settings.CustomerCode = response.CustomerCode;
                        Settings.CustomerName = response.CustomerName;
                        Settings.NationalCode = response.NationalCode;
                        Settings.ShowWelComeMessage = response.ShowWelcomeMessage;
                        Settings.IsLogin = true;
                        // The three static lists are cleared on this worker thread, before the
                        // dashboard is created.
                        StaticModels.Hesabsource.Clear();
                        StaticModels.Cardsource.Clear();
                        StaticModels.Vamsource.Clear();
                        // The photo is fetched with the same credentials and written to the cache
                        // directory as the HashDeviceID followed by .jpg, replacing an earlier
                        // file of that name. When the photo is null, any earlier file stays.
                        MemoryStream image = wbs.GetPersonImage(username, md5Password, Settings.HashDeviceID, response.CustomerCode);
                        if (image != null)
                            File.WriteAllBytes(Path.Combine(FileSystem.CacheDirectory, Settings.HashDeviceID + ".jpg"), image.ToArray());
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            popupWaitingLogin.IsOpen = false;
                            Btn_Login.IsEnabled = true;
                            // Inserting the dashboard below this page and then popping leaves the
                            // dashboard in this page's place, so Back does not lead to the login.
                            Navigation.InsertPageBefore(new Galridex_MainPage(), this);
                            await Navigation.PopAsync(true);
                        });
                    }
                    else
                    {
                        // Set before the popup opens, so popupErrorLayout_Opening can copy it into
                        // the template.
                        LoginError = response.Message;
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            popupWaitingLogin.IsOpen = false;
                            Btn_Login.IsEnabled = true;
                            popupLayout.IsOpen = true;
                        });
                    }
                }
                catch (Exception)
                {
                    // No answer from the server (MobileAuthentication gives null when the app
                    // token is refused).
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        popupWaitingLogin.IsOpen = false;
                        Btn_Login.IsEnabled = true;
                        PopupNetworkError.IsOpen = true;
                    });
                }
            });
            thread.Start();
        }

        /// <summary>
        /// Logs the saved user in again once the phone confirms the finger.
        /// </summary>
        private async void Btn_FingerPrint_Clicked(object sender, EventArgs e)
        {
            FingerprintAuthenticationResult result = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration("ورود با اثر انگشت", "انگشت خود را روی حسگر قرار دهید"));
            if (result.Authenticated)
            {
                // Settings.Password already holds the MD5 stored by an earlier successful Login,
                // so it is passed on without hashing it again.
                Login(Settings.Username, Settings.Password);
            }
            else
            {
                AlertMessage = "اثر انگشت تایید نشد";
                popupAlert.IsOpen = true;
            }
        }

        private async void Btn_Pishkhan_Clicked(object sender, EventArgs e)
        {
            // The service desk (پیشخوان) is the virtual counter, opened in the browser as the
            // dashboard opens it.
            Btn_Pishkhan.IsEnabled = false;
            // The button is disabled until OpenAsync completes, so it cannot be tapped again
            // meanwhile.
            await Browser.OpenAsync(Config.VirtualCounterUrl, BrowserLaunchMode.External);
            Btn_Pishkhan.IsEnabled = true;
        }

        private async void Btn_UpdateCheckversion_Clicked(object sender, EventArgs e)
        {
            PopupCheckVersion.IsOpen = false;
            // The store page is addressed by this app's package name.
            await Browser.OpenAsync("https://play.google.com/store/apps/details?id=" + AppInfo.PackageName, BrowserLaunchMode.External);
        }

        private void Btn_CancleUpdate_Clicked(object sender, EventArgs e)
        {
            PopupCheckVersion.IsOpen = false;
        }

        private void Btn_NetworkErrorClose_Clicked(object sender, EventArgs e)
        {
            PopupNetworkError.IsOpen = false;
        }

        /// <summary>
        /// The text is compared untrimmed: with a saved username of user1, typing "user1 " hides
        /// the button.
        /// </summary>
        private void UsernameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Fingerprint login is for the saved user only.
            Btn_FingerPrint.IsVisible = Settings.IsFingerPrintEnable && e.NewTextValue == Settings.Username;
        }

        private void popupAlert_Opening(object sender, Syncfusion.XForms.Core.CancelEventArgs e)
        {
            // Reads the popup's NativeObject property by reflection, then that object's
            // formsPopupViewContentTemplate field, which holds the StackLayout built by
            // LoadAlertTemplate. FindByName finds the label there because that method registered
            // LA_Message in the layout's NameScope. If either member is not found, FirstOrDefault
            // returns null and the following call throws.
            var popupViewLayout = popupAlert.GetType().GetRuntimeProperties().FirstOrDefault(x => x.Name.Equals("NativeObject")).GetValue(popupAlert);
            var messageLayout = (StackLayout)popupViewLayout.GetType().GetRuntimeFields().FirstOrDefault(x => x.Name.Equals("formsPopupViewContentTemplate")).GetValue(popupViewLayout);
            // This runs each time the popup opens, so AlertMessage must be set before IsOpen, as
            // every caller in this page does.
            messageLayout.FindByName<Label>("LA_Message").Text = AlertMessage;
        }

        private void popupErrorLayout_Opening(object sender, Syncfusion.XForms.Core.CancelEventArgs e)
        {
            // Same reflection lookup as popupAlert_Opening, here reaching the layout built by
            // LoadErrorLoginTemplate.
            var popupViewLayout = popupLayout.GetType().GetRuntimeProperties().FirstOrDefault(x => x.Name.Equals("NativeObject")).GetValue(popupLayout);
            var messageLayout = (StackLayout)popupViewLayout.GetType().GetRuntimeFields().FirstOrDefault(x => x.Name.Equals("formsPopupViewContentTemplate")).GetValue(popupViewLayout);
            // The template's text (wrong username or password) stays unless the server gave a reason.
            if (!string.IsNullOrEmpty(LoginError))
                messageLayout.FindByName<Label>("LA_MessageErrorLogin").Text = LoginError;
        }

        private void Btn_َAlertClose_Clicked(object sender, EventArgs e)
        {
            // بستن پاپ آپ 
            PopupLayout.IsOpen = false;
        }

        /// <summary>
        /// پیام خطای ورود
        /// </summary>
        private object LoadErrorLoginTemplate()
        {
            // Builds the login-error popup's content. Its label carries a default text that
            // popupErrorLayout_Opening overwrites only when the server gave a reason.
            var layout = new StackLayout
            {
                Padding = new Thickness(30)
            };

            var labelTitle = new Label
            {
                FontSize = 18,
                TextColor = Color.Red,
                FontFamily = "IranSans-Bold",
                Text = "خطا",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var labelMessageErrorLogin = new Label
            {
                StyleId = "LA_MessageErrorLogin",
                FontSize = 14,
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold",
                Text = "نام کاربری و یا کلمه عبور اشتباه است",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var buttonUpdate = new SfButton
            {
                StyleId = "Btn_Update",
                Margin = new Thickness(0, 10),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                CornerRadius = new Thickness(10, 10, 10, 10),
                WidthRequest = 120,
                Text = "بستن",
                FontSize = 14,
                FontFamily = "IranSans",
                BackgroundColor = Color.Red
            };
            // Although named for an update, this button runs Btn_Update_Clicked, which closes the
            // popup.
            buttonUpdate.Clicked += Btn_Update_Clicked;

            // FindByName on the layout searches this scope, and StyleId alone does not register a
            // name, so without these registrations the Opening handler would not find the label.
            var nameScope = new NameScope();
            NameScope.SetNameScope(layout, nameScope);
            ((INameScope)nameScope).RegisterName("LA_MessageErrorLogin", labelMessageErrorLogin);
            ((INameScope)nameScope).RegisterName("Btn_Update", buttonUpdate);

            layout.Children.Add(labelTitle);
            layout.Children.Add(labelMessageErrorLogin);
            layout.Children.Add(buttonUpdate);
            return layout;
        }

        /// <summary>
        /// پیام هشدار
        /// </summary>
        private object LoadAlertTemplate()
        {
            // Builds the alert popup's content. The label's placeholder text "1" is replaced with
            // AlertMessage by popupAlert_Opening.
            var layout = new StackLayout
            {
                Padding = new Thickness(10),
                Spacing = 10
            };

            var imageLogo = new Image
            {
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                Source = "Logo.png"
            };

            var labelMessage = new Label
            {
                StyleId = "LA_Message",
                FontSize = 16,
                TextColor = Color.Black,
                Margin = new Thickness(0, 5, 0, 0),
                FontFamily = "IranSans-Bold",
                Text = "1",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var buttonAlertClose = new SfButton
            {
                StyleId = "Btn_َAlertClose",
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = new Thickness(10, 10, 10, 10),
                WidthRequest = 100,
                HeightRequest = 40,
                Text = "بستن",
                FontFamily = "IranSans",
                BackgroundColor = Color.Red
            };
            buttonAlertClose.Clicked += Btn_َAlertClose_Clicked;

            var nameScope = new NameScope();
            NameScope.SetNameScope(layout, nameScope);
            ((INameScope)nameScope).RegisterName("LA_Message", labelMessage);
            ((INameScope)nameScope).RegisterName("Btn_َAlertClose", buttonAlertClose);

            layout.Children.Add(imageLogo);
            layout.Children.Add(labelMessage);
            layout.Children.Add(buttonAlertClose);
            return layout;
        }
    }
    #region Welcome Message
    /// <summary>
    /// پیام خوش آمد گویی
    /// </summary>
    public class WelcomeMessageModelClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field of WelcomeMessage; it starts null.
        /// </summary>
        private string _WelcomeMessage;
        public string WelcomeMessage
        {
            get => _WelcomeMessage;
            set
            {
                // PropertyChanged fires only when the text differs, so setting the same string
                // twice raises it once.
                if (value != _WelcomeMessage)
                {
                    _WelcomeMessage = value;
                    OnPropertyChanged(nameof(WelcomeMessage));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    #endregion
}
