namespace SolvoVia
{
    /// <summary>
    /// Token is the JWT sent as "Bearer " + Token; it is read only when Success is true.
    /// </summary>
    public class AuthenticateResponse
    {
        public bool Success { get; set; }
        public string Token { get; set; }
    }
}
