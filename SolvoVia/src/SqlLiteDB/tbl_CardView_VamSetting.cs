using SQLite;

namespace SolvoVia.SqlLiteDB
{
    /// <summary>
    /// A display setting of a loan type on the loan cards; Title "CardColor" holds the card's
    /// colour in Value (#RRGGBB).
    /// </summary>
    public class tbl_CardView_VamSetting
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int VamType { get; set; }
        public string Title { get; set; }
        public string Value { get; set; }
    }
}
