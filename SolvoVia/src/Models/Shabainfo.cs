/*
 * Plain data holder: Name and Family with an IsCorrect flag.
 */
namespace SolvoVia
{
    public class Shabainfo
    {
        public bool IsCorrect { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
    }
}
