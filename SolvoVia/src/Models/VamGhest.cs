namespace SolvoVia
{
    /// <summary>
    /// An installment of a loan (LoanInstallments), as GhestViewModel shows it in Galridex_LoanList:
    /// its number, due date (Persian, as text), price, the amount paid against it, whether it is paid
    /// and its status text.
    /// </summary>
    public class VamGhest
    {
        public int ID { get; set; }
        public string SaresidDate { get; set; }
        public long Price { get; set; }
        public long SanadPrice { get; set; }
        public bool IsPaid { get; set; }
        public string Status { get; set; }
    }
}
