/*
 * Holds a single key and value pair, both plain strings.
 */
namespace SolvoVia
{
    public class MobileTransferLogRequest
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
