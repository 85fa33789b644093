/*
 * Carries one incoming SMS, its sender number and text, to OnSMSReceived listeners.
 */
using System;

namespace SolvoVia.Events
{
    public class SMSEventArgs : EventArgs
    {
        public string PhoneNumber { get; set; }
        public string Message { get; set; }
    }
}
