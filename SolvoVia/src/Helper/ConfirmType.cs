namespace SolvoVia.Helper
{
    /// <summary>
    /// What the dashboard's shared confirmation popup is asking about.
    /// </summary>
    public enum ConfirmType
    {
        ExitApp,
        ActiveFingerPrint,
        DeActiveFingerPrint,
        ActiveSMSDeactive,
        DEActiveSMSDeactive
    }

    /// <summary>
    /// Which message the dashboard's alert popup shows.
    /// </summary>
    public enum MessageType
    {
        FingerPrintActive,
        FingerPrintInactive,
        WecomemessageActive,
        WecomemessageInactive,
        NoHaveLoan
    }
}
