/*
 * Plain data holder: a Result flag and an integer RefID.
 */
namespace SolvoVia
{
    public class ShabaTransferResult
    {
        public bool Result { get; set; }
        public int RefID { get; set; }
    }
}
