/*
 * Carries one registration request: the request time, customer code and mobile number, a block of
 * device and app descriptors, a hashed device id and an SMS token.
 */
using System;

namespace SolvoVia
{
    public class MobileRegisterationRequest
    {
        public DateTime RequestDate { get; set; }
        /// <summary>
        /// Held as a long, so this code is numeric only.
        /// </summary>
        public long CustomerNatiobalCode { get; set; }
        public string CustomerMobile { get; set; }
        public string AppID { get; set; }
        public string DeviceID { get; set; }
        public string DeviceModel { get; set; }
        public string Platform { get; set; }
        public string Version { get; set; }
        public string Idiom { get; set; }
        public string Manufacturer { get; set; }
        public string DeviceName { get; set; }
        public string HashDeviceID { get; set; }
        public string SMSToken { get; set; }
        public string AppBuildNumber { get; set; }
        public string AppVersion { get; set; }
        public string AppPackageName { get; set; }
    }
}
