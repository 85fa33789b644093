namespace SolvoVia
{
    /// <summary>
    /// Card-to-card inquiry. GalridexUID, SadadAccessToken and VerifyID are handed back unchanged in
    /// the transfer call.
    /// </summary>
    public class SadadBankCardInfo
    {
        public bool IsCorrect { get; set; }
        public string cardHolderName { get; set; }
        public string BankName { get; set; }
        public string GalridexUID { get; set; }
        public string SadadAccessToken { get; set; }
        public string VerifyID { get; set; }
        public string AppVersion { get; set; }
    }
}
