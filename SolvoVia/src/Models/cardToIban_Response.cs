namespace SolvoVia
{
    /// <summary>
    /// Reply of CardToIban. No page reads its fields yet.
    /// </summary>
    public class cardToIban_Response
    {
    }
}
