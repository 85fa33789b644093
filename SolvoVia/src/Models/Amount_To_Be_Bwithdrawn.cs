namespace SolvoVia
{
    /// <summary>
    /// AmountWithdrawn is the most that can leave the account now, in rials.
    /// </summary>
    public class Amount_To_Be_Bwithdrawn
    {
        public bool Active { get; set; }
        public long AmountWithdrawn { get; set; }
    }
}
