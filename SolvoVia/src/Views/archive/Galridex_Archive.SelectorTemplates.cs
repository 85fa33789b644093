/*
 * Builds the look of the archive page's two selectors: a rounded, shadowless frame holding a bold
 * label, where a tap runs the templated control's command. ControlTemplate calls the builder
 * delegate each time it is applied, so each selector gets its own view tree.
 */
using Xamarin.Forms;

namespace SolvoVia.Views.archive
{
    public partial class Galridex_Archive
    {
        private static ControlTemplate CreateFirstSelectorTemplate()
        {
            // Both factories pass the same builder, so editing BuildSelectorFrame restyles both
            // selectors.
            return new ControlTemplate(BuildSelectorFrame);
        }

        private static ControlTemplate CreateSecondSelectorTemplate()
        {
            return new ControlTemplate(BuildSelectorFrame);
        }

        private static object BuildSelectorFrame()
        {
            var tapGesture = new TapGestureRecognizer();
            // TemplateBinding looks up OpenPopupCommand on the control using this template, so
            // that control needs a property of that name.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding("OpenPopupCommand"));

            var label = new Label
            {
                FontFamily = "IranSans-Bold",
                TextColor = Color.Black
            };
            // The label text also comes from the templated control, via its DisplayText property.
            label.SetBinding(Label.TextProperty, new TemplateBinding("DisplayText"));

            var layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            layout.GestureRecognizers.Add(tapGesture);
            layout.Children.Add(label);

            return new Frame
            {
                Padding = new Thickness(5),
                BorderColor = Color.LightGray,
                CornerRadius = 15,
                HeightRequest = 30,
                HasShadow = false,
                Content = layout
            };
        }
    }
}
