namespace SolvoVia
{
    /// <summary>
    /// Body of /Galridex/authenticate: the app's service account, not the customer's.
    /// </summary>
    public class AuthenticateRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string DeviceHashID { get; set; }
    }
}
