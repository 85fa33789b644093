using Xamarin.Forms;

namespace SolvoVia.Controls
{
    /// <summary>
    /// An Entry drawn without its own underline; the SfBorder around it draws the frame.
    /// </summary>
    public class BorderlessEntry : Entry
    {
    }
}
