namespace SolvoVia
{
    /// <summary>
    /// Suggested installment payment. A LoanID above zero marks a valid offer.
    /// </summary>
    public class Offer_Price_For_Loan
    {
        public int LoanID { get; set; }
        public long OfferPricePayment { get; set; }
        public long CustomerCode { get; set; }
    }
}
