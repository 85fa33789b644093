/*
 * Describes one bill with its type, a long amount, a payable flag, a paid date as text, an image
 * string and a name.
 */
using System;

namespace SolvoVia
{
    public class BillInfo
    {
        public string Type { get; set; }
        public long Amount { get; set; }
        public bool isPayable { get; set; }
        public string PaidDate { get; set; }
        public string Image { get; set; }
        public string BillName { get; set; }
    }
}
