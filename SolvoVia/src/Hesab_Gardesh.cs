/*
 * Holds one Hesab_Gardesh row and derives display values from its Bardasht, Variz, Date and Time
 * fields.
 */
using System;

namespace SolvoVia
{
    public class Hesab_Gardesh
    {
        public int ID { get; set; }
        public long HesabID { get; set; }
        public long Rahgiri { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string Pdate => Date + " " + Environment.NewLine + " " + Time;
        /// <summary>
        /// Bardasht wins whenever it is nonzero; otherwise Variz is used.
        /// </summary>
        public double Price => Bardasht != 0 ? Bardasht : Variz;
        /// <summary>
        /// Bardasht 1500000 gives "1,500,000-", with grouping following the current culture, while
        /// a Variz-only row has no sign.
        /// </summary>
        public string TransactionPrice => Bardasht != 0 ? Bardasht.ToString("n0") + "-" : Variz.ToString("n0");
        public long Bardasht { get; set; }
        public long Variz { get; set; }
        public string SanadID { get; set; }
        public string Description { get; set; }
        public long Mandeh { get; set; }
    }
}
