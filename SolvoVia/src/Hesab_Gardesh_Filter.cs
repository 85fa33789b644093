/*
 * Holds an id and a from/to date pair, all kept as strings.
 */
namespace SolvoVia
{
    public class Hesab_Gardesh_Filter
    {
        public string HesabID { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
    }
}
