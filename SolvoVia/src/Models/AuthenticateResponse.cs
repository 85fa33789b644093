namespace SolvoVia
{
    /// <summary>
    /// Token is the JWT sent as "Bearer " + Token; it is read only when Success is true.
    /// MobileAuthentication's answer also carries the customer and, on failure, Message.
    /// </summary>
    public class AuthenticateResponse
    {
        public bool Success { get; set; }
        public string Token { get; set; }
        public string Message { get; set; }
        public long CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string NationalCode { get; set; }
        public bool ShowWelcomeMessage { get; set; }
    }
}
