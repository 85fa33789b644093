/*
 * Holds transfer-fee data: bank codes, a TransferWage amount, a contracting party code and name, a
 * transfer type string and a payment account.
 */
namespace SolvoVia
{
    public class CalcPayaTransferWage
    {
        public int Bankcode { get; set; }
        public int TransferWage { get; set; }
        public string PayaContractingPartyCode { get; set; }
        /// <summary>
        /// IsPaya is an int rather than a bool.
        /// </summary>
        public int IsPaya { get; set; }
        public string PayaTranferType { get; set; }
        public string PayaContractingPartyName { get; set; }
        public string PaymentAccountId { get; set; }
        public int PaymentAccountBankCode { get; set; }
    }
}
