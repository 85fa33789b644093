/*
 * Describes one Vam record with ids, a name, amounts, installment counts and several name strings.
 */
namespace SolvoVia
{
    public class Vam
    {
        public long ID { get; set; }
        public long fldVamID { get; set; }
        public string fldName { get; set; }
        /// <summary>
        /// Amounts mix long (fldVamTotalPrice, fldDelayedGhest) and double (fldDelayedPrice,
        /// fldRemaint), and dates stay strings, so no arithmetic or date handling happens here.
        /// </summary>
        public long fldVamTotalPrice { get; set; }
        public string fldNextSarresidDate { get; set; }
        public long fldDelayedGhest { get; set; }
        public double fldDelayedPrice { get; set; }
        public string fldSanadPardakhtDate { get; set; }
        public double fldRemaint { get; set; }
        public int fldGhestNO { get; set; }
        public int fldPaidGhestNO { get; set; }
        public string fldzamen { get; set; }
        public string fldMoarefName { get; set; }
        public string fldMasdoodname { get; set; }
        public string fldOwningType { get; set; }
        public int Vamtype { get; set; }
    }
}
