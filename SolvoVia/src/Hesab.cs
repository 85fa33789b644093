/*
 * Describes one Hesab record: numeric ids, two names, a group byte, three double amounts, a type
 * name and a Gardesh flag.
 */
namespace SolvoVia
{
    public class Hesab
    {
        public int ID { get; set; }
        public long fldHesabID { get; set; }

        public long fldMainOwner { get; set; }
        public string fldName { get; set; }
        public string fldNameF { get; set; }

        /// <summary>
        /// A byte, so the group value is limited to 0 through 255.
        /// </summary>
        public byte fldMainGrp { get; set; }
        public double fldMojoodi { get; set; }
        public double fldMasdoodi { get; set; }
        public double bardasht { get; set; }
        public string fldHesabTypeName { get; set; }
        public bool Gardesh { get; set; }
    }
}
