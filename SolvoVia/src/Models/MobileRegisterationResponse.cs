namespace SolvoVia
{
    /// <summary>
    /// Reply of the registration and of its code check. RequestID names the registration in the
    /// check; SMSSenderNumber is a comma-separated list of the numbers the code comes from.
    /// </summary>
    public class MobileRegisterationResponse
    {
        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
        public bool UserEnables { get; set; }
        public bool MobileActive { get; set; }
        public bool HaveNationalCode { get; set; }
        public string SMSSenderNumber { get; set; }
        public string RequestID { get; set; }
    }
}
