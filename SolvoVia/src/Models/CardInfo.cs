/*
 * Plain data holder: a card number with its IsCorrect flag.
 */
namespace SolvoVia
{
    public class CardInfo
    {
        public bool IsCorrect { get; set; }
        public string CardNumber { get; set; }
    }
}
