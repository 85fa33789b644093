namespace SolvoVia
{
    /// <summary>
    /// One-time code of a transfer. An empty Token means the request failed; RequestCode names the
    /// request in the transfer call and in the gateway address.
    /// </summary>
    public class TransferToken
    {
        public string Token { get; set; }
        public string RequestCode { get; set; }
        public string Message { get; set; }
    }
}
