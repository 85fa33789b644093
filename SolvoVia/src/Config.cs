using System;
using System.Collections.Generic;

namespace SolvoVia
{
    /// <summary>
    /// The app's configuration. RallatoDatabase.SetConfigFromDB fills the members from the local
    /// config table (one row per member, by name); MenuAccess and IPGRequestID are set at run time.
    /// </summary>
    public static class Config
    {
        // Web service
        public static string WbsUrl { get; set; }
        public static string WbsUsername { get; set; }
        public static string WbsPassword { get; set; }
        /// <summary>Base address of the payment gateway pages (PaymetURl + "/ipg/pay/" + RequestCode).</summary>
        public static string PaymetURl { get; set; }
        public static string VirtualCounterUrl { get; set; }

        // Timers, in milliseconds unless named otherwise
        public static double SessionTimeOut { get; set; }
        public static double LogoutTimer { get; set; }
        /// <summary>Seconds the welcome message stays open.</summary>
        public static int WelcomeMassageTime { get; set; }

        // Bank and texts
        public static string BankCode { get; set; }
        public static string CompanyName { get; set; }
        public static string DeactiveCardMessage { get; set; }
        public static string RegisterationMessage { get; set; }
        public static string WelcomeMassage { get; set; }
        public static string Mobile_PishKhanUrl_Text { get; set; }

        // Switches
        public static bool EnableRegisterationMessage { get; set; }
        public static bool EbanleWelcomeMassage { get; set; }
        public static bool EbanleCardMenu { get; set; }
        public static bool EnableVirtualCounter { get; set; }

        // Limits, in rials
        public static long MinShabaTransfer { get; set; }
        public static long MinimumTimeTransferSabtShenase { get; set; }

        /// <summary>Menu switches of the signed-in customer (KeyCaption, Active).</summary>
        public static List<AppSetting> MenuAccess { get; set; } = new List<AppSetting>();

        /// <summary>The gateway payment that the last app link returned.</summary>
        public static Guid IPGRequestID { get; set; }
    }
}
