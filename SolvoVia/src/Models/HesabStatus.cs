namespace SolvoVia
{
    /// <summary>
    /// fldHesabStatusCode 1 is an open account; fldHesabStatusName is its status in words.
    /// </summary>
    public class HesabStatus
    {
        public int fldHesabStatusCode { get; set; }
        public string fldHesabStatusName { get; set; }
    }
}
