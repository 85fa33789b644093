using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Input;
using Plugin.DeviceInfo;
using SolvoVia.Helper;
using SolvoVia.Views;
using Xamarin.Forms;

namespace SolvoVia.ViewModels
{
    /// <summary>
    /// The one-time code of the registration. The page sets MobileRegisteration (the reply of the
    /// registration request) before the code can be sent.
    /// </summary>
    public class Galridex_SignUpTokenPageViewModel : INotifyPropertyChanged
    {
        public MobileRegisterationResponse MobileRegisteration { get; set; }

        public ValidatableObject<string> Token { get; } = new ValidatableObject<string>(value =>
            Regex.IsMatch((value ?? "").ConvertDigitChar().Trim(), "^[0-9]+$") ? null : "رمز یکبار مصرف را وارد نمایید");

        private bool _PopUpOpen;
        /// <summary>
        /// Open state of the "wrong code" popup (bound to its IsOpen).
        /// </summary>
        public bool PopUpOpen
        {
            get => _PopUpOpen;
            set { _PopUpOpen = value; OnPropertyChanged(); }
        }

        public ICommand SignUpTokenCommand { get; }

        private bool IsSending;

        public Galridex_SignUpTokenPageViewModel()
        {
            SignUpTokenCommand = new Command(SignUpToken);
        }

        /// <summary>
        /// Checks the code with the service off the UI thread. On success the phone is registered
        /// and the login page becomes the only page; otherwise the popup opens.
        /// </summary>
        private void SignUpToken()
        {
            if (IsSending || !Token.Validate())
                return;
            IsSending = true;
            string token = Token.Value.ConvertDigitChar().Trim();
            Thread thread = new Thread(() =>
            {
                try
                {
                    // The same device hash that the registration request sent.
                    var device = CrossDeviceInfo.Current;
                    string hashDeviceID = UserUtility.GenerateHash(device.Id + device.Model + device.Platform.ToString() + device.Idiom.ToString() + device.Manufacturer + device.DeviceName);
                    GalridexWBS wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    MobileRegisterationResponse response = wbs.Galridex_MobileRegisterCheckToken(MobileRegisteration.RequestID, token, hashDeviceID);
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        IsSending = false;
                        if (response != null && response.IsSuccess)
                        {
                            Settings.HashDeviceID = hashDeviceID;
                            Settings.SenderNumber = MobileRegisteration.SMSSenderNumber ?? string.Empty;
                            Settings.MobileIsRegistered = true;
                            INavigation navigation = Application.Current.MainPage.Navigation;
                            navigation.InsertPageBefore(new Galridex_LoginPage(), navigation.NavigationStack[0]);
                            await navigation.PopToRootAsync(true);
                        }
                        else
                        {
                            PopUpOpen = true;
                        }
                    });
                }
                catch (Exception)
                {
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        IsSending = false;
                        await Application.Current.MainPage.DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    });
                }
            });
            thread.Start();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
