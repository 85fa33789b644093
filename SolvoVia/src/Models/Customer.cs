/*
 * Plain data holder: a customer name with its IsValid flag.
 */
namespace SolvoVia
{
    public class Customer
    {
        public bool IsValid { get; set; }
        public string CustomerName { get; set; }
    }
}
