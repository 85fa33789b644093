/*
 * Builds the visual tree for a popup selector control template: a rounded, light-gray-bordered
 * frame wrapping a horizontal stack with one bold label, whose text and tap command come from the
 * templated control.
 */
using FormsControls.Base;
using Xamarin.Forms;
namespace SolvoVia.Views.Hesab.Gardesh
{
    public partial class Galridex_GardeshMain : AnimationPage
    {
	private static object LoadPopupSelectorTemplate ()
	{
		var tapGesture = new TapGestureRecognizer ();
		// TemplateBinding resolves against the control that applies this template, so a tap runs
		// that control's OpenPopupCommand.
		tapGesture.SetBinding (TapGestureRecognizer.CommandProperty, new TemplateBinding ("OpenPopupCommand"));

		var label = new Label {
			FontFamily = "IranSans-Bold",
			TextColor  = Color.Black
		};
		label.SetBinding (Label.TextProperty, new TemplateBinding ("DisplayText"));

		var stack = new StackLayout {
			HorizontalOptions = LayoutOptions.CenterAndExpand,
			Orientation       = StackOrientation.Horizontal
		};
		stack.GestureRecognizers.Add (tapGesture);
		stack.Children.Add (label);

		var frame = new Frame {
			Padding       = new Thickness (5),
			BorderColor   = Color.LightGray,
			CornerRadius  = 15f,
			HeightRequest = 30,
			HasShadow     = false,
			Content       = stack
		};
		return frame;
	}
}
}
