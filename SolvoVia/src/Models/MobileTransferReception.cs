namespace SolvoVia
{
    /// <summary>
    /// Receipt text sent to the Report_* methods. Every field is already formatted for display.
    /// </summary>
    public class MobileTransferReception
    {
        public string From { get; set; }
        public string To { get; set; }
        public string ToName { get; set; }
        public string Money { get; set; }
        public string PDate { get; set; }
        public string TransferRefrence { get; set; }
        public string TransferDatetime { get; set; }
        public string karmozd { get; set; }
        public string Description { get; set; }
        public string CustomerFullName { get; set; }
    }
}
