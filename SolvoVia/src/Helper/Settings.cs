using System;
using Xamarin.Essentials;

namespace SolvoVia.Helper
{
    /// <summary>
    /// The app's saved settings. Every read goes to Preferences, so a value set anywhere is seen at
    /// once everywhere, and it survives a restart.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The customer's user name, as typed at login.
        /// </summary>
        public static string Username
        {
            get => Preferences.Get(nameof(Username), string.Empty);
            set => Preferences.Set(nameof(Username), value);
        }

        /// <summary>
        /// Same setting as Username under the other spelling.
        /// </summary>
        public static string UserName
        {
            get => Username;
            set => Username = value;
        }

        /// <summary>
        /// The MD5 of the password in lowercase hex (UserUtility.GenerateMD5), never the password
        /// itself: every service call sends it as Md5Password.
        /// </summary>
        public static string Password
        {
            get => Preferences.Get(nameof(Password), string.Empty);
            set => Preferences.Set(nameof(Password), value);
        }

        public static string HashDeviceID
        {
            get => Preferences.Get(nameof(HashDeviceID), string.Empty);
            set => Preferences.Set(nameof(HashDeviceID), value);
        }

        public static long CustomerCode
        {
            get => Preferences.Get(nameof(CustomerCode), 0L);
            set => Preferences.Set(nameof(CustomerCode), value);
        }

        public static string CustomerName
        {
            get => Preferences.Get(nameof(CustomerName), string.Empty);
            set => Preferences.Set(nameof(CustomerName), value);
        }

        public static string NationalCode
        {
            get => Preferences.Get(nameof(NationalCode), string.Empty);
            set => Preferences.Set(nameof(NationalCode), value);
        }

        /// <summary>
        /// Comma-separated numbers that one-time codes come from.
        /// </summary>
        public static string SenderNumber
        {
            get => Preferences.Get(nameof(SenderNumber), string.Empty);
            set => Preferences.Set(nameof(SenderNumber), value);
        }

        public static bool MobileIsRegistered
        {
            get => Preferences.Get(nameof(MobileIsRegistered), false);
            set => Preferences.Set(nameof(MobileIsRegistered), value);
        }

        public static bool IsLogin
        {
            get => Preferences.Get(nameof(IsLogin), false);
            set => Preferences.Set(nameof(IsLogin), value);
        }

        public static bool IsFingerPrintEnable
        {
            get => Preferences.Get(nameof(IsFingerPrintEnable), false);
            set => Preferences.Set(nameof(IsFingerPrintEnable), value);
        }

        public static bool ShowWelComeMessage
        {
            get => Preferences.Get(nameof(ShowWelComeMessage), true);
            set => Preferences.Set(nameof(ShowWelComeMessage), value);
        }

        /// <summary>
        /// What the last gateway payment was for; the app link that returns from the gateway reads
        /// it. Guid.Empty until a payment starts.
        /// </summary>
        public static Guid IPGPaymentType
        {
            get => Guid.TryParse(Preferences.Get(nameof(IPGPaymentType), string.Empty), out Guid type) ? type : Guid.Empty;
            set => Preferences.Set(nameof(IPGPaymentType), value.ToString());
        }

        public static string WebServiceUrl
        {
            get => Preferences.Get(nameof(WebServiceUrl), string.Empty);
            set => Preferences.Set(nameof(WebServiceUrl), value);
        }

        /// <summary>
        /// The installed app's version, as the login sends it.
        /// </summary>
        public static string AppVersion => AppInfo.VersionString;
    }
}
