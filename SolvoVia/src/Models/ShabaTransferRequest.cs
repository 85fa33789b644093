namespace SolvoVia
{
    /// <summary>
    /// Body of Customer_Account_To_Shaba. The transfer itself travels in the query; nothing fills
    /// this body.
    /// </summary>
    public class ShabaTransferRequest
    {
    }
}
