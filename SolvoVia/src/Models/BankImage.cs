namespace SolvoVia
{
    /// <summary>
    /// A bank of the embedded bank list: BIN is the card prefix, BankCode the code inside an IBAN.
    /// </summary>
    public class BankImage
    {
        public int BankCode { get; set; }
        public string BankName { get; set; }
        public int BIN { get; set; }
    }
}
