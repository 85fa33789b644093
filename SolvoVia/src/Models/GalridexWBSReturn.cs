namespace SolvoVia
{
    /// <summary>
    /// Wrapper of every web-service reply. result holds the payload: a JSON value that the caller
    /// reads with ToString() and deserializes again, or a plain bool/number.
    /// </summary>
    public class GalridexWBSReturn
    {
        public bool issuccess { get; set; }
        public object result { get; set; }
        public int Rscode { get; set; }
        public string message { get; set; }
    }
}
