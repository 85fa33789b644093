namespace SolvoVia.Events
{
    /// <summary>
    /// App-wide events. The phone's SMS receiver calls RaiseSMSReceived for each incoming message;
    /// the code pages listen to fill in one-time codes.
    /// </summary>
    public static class GlobalEvents
    {
        public static event System.EventHandler<SMSEventArgs> OnSMSReceived;

        public static void RaiseSMSReceived(string PhoneNumber, string Message)
        {
            OnSMSReceived?.Invoke(null, new SMSEventArgs { PhoneNumber = PhoneNumber, Message = Message });
        }
    }
}
