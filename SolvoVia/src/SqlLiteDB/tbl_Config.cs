using SQLite;

namespace SolvoVia.SqlLiteDB
{
    /// <summary>
    /// One configuration value: Key is the name of the Config member it fills.
    /// </summary>
    public class tbl_Config
    {
        [PrimaryKey]
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
