using Xamarin.Forms;

namespace SolvoVia.Controls
{
    /// <summary>
    /// An Editor drawn without its own underline.
    /// </summary>
    public class BorderlessEditor : Editor
    {
    }
}
