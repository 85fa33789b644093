using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace SolvoVia.Controls
{
    /// <summary>
    /// An SfButton that carries a text tag (the favourites list binds each row's Guid to it, and
    /// Btn_Select_Clicked reads it from the sender).
    /// </summary>
    public class SfButtonWithtag : SfButton
    {
        public static readonly BindableProperty ButtonTagProperty = BindableProperty.Create(nameof(ButtonTag), typeof(string), typeof(SfButtonWithtag));

        public string ButtonTag { get => (string)GetValue(ButtonTagProperty); set => SetValue(ButtonTagProperty, value); }
    }
}
