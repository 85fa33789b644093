/*
 * Describes one bill payment. Every field, including Price and PaymentDatetime, is a string, so no
 * numeric or date typing is applied here.
 */
namespace SolvoVia
{
    public class BillPaymentInfo
    {
        public string HesabType { get; set; }
        public string refid { get; set; }
        public string HesabId { get; set; }
        public string BillID { get; set; }
        public string PaymentId { get; set; }
        public string BillName { get; set; }
        public string Price { get; set; }
        public string PaymentDatetime { get; set; }
    }
}
