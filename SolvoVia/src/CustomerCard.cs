namespace SolvoVia
{
    /// <summary>
    /// CardNumber, EXPDate and CVV2 are strings, so any leading zeros stay intact.
    /// </summary>
    public class CustomerCard
    {
        public int ID { get; set; }


        public double mojodi { get; set; }
        public long HesabID { get; set; }
        public long CustomerCode { get; set; }
        public int HesabType { get; set; }
        public string CardNumber { get; set; }
        public string EXPDate { get; set; }
        public string CVV2 { get; set; }
        public string fldHesabTypeName { get; set; }
        // 1 is an active card; any other status is shown on the dashboard's card with its name and reason.
        public int CardStatus { get; set; }
        public string CardStatusName { get; set; }
        public string BlockReason { get; set; }
    }
}
