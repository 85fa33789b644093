namespace SolvoVia
{
    /// <summary>
    /// fileContents is the file in base64.
    /// </summary>
    public class FileContent
    {
        public string fileContents { get; set; }
    }
}
