namespace SolvoVia
{
    /// <summary>
    /// Owner of a destination card. TotalWage is the fee in rials; it is passed on as the Charge
    /// (Int32) of the transfer.
    /// </summary>
    public class ZalvotoNovin_BankCardInfo
    {
        public bool IsCorrect { get; set; }
        public string cardHolderName { get; set; }
        public int TotalWage { get; set; }
    }
}
