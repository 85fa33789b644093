/*
 * Builds a reusable template for the version-update prompt on the login page. It stacks a title
 * label, a question label and a row of two buttons inside a padded vertical layout. The first
 * button is wired to Btn_UpdateCheckversion_Clicked and the second to Btn_CancleUpdate_Clicked on
 * this page.
 */
using SolvoVia.ViewModels;
using FormsControls.Base;
using Plugin.Fingerprint;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views
{
    public partial class Galridex_LoginPage : AnimationPage
    {
        private DataTemplate UpdateVersionTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every shown copy
            // gets new controls and its own handler subscriptions.
            return new DataTemplate(() =>
            {
                var titleLabel = new Label
                {
                    FontSize = 18,
                    TextColor = Color.Black,
                    FontFamily = "IranSans-Bold",
                    Text = "بروز رسانی نسخه",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };

                var questionLabel = new Label
                {
                    FontSize = 14,
                    TextColor = Color.Black,
                    FontFamily = "IranSans-Bold",
                    Text = "آیا مایل به بروزرسانی هستید؟",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };

                // StyleId names the button for lookup or tests, and the page wires the handler
                // below.
                var updateButton = new SfButton
                {
                    StyleId = "Btn_UpdateCheckversion",
                    FontSize = 14,
                    WidthRequest = 120,
                    Text = "بلی",
                    FontFamily = "IranSans",
                    BackgroundColor = Color.Red
                };
                // Column 0 puts this button in the first column of buttonsGrid. The attached value
                // is read at layout time, so setting it before the button is added still works.
                Grid.SetColumn(updateButton, 0);
                updateButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(10, 10, 10, 10));
                updateButton.Clicked += Btn_UpdateCheckversion_Clicked;

                var cancelButton = new SfButton
                {
                    StyleId = "Btn_CancleUpdate",
                    FontSize = 14,
                    WidthRequest = 120,
                    Text = "خیر",
                    FontFamily = "IranSans",
                    BackgroundColor = Color.DimGray
                };
                // Column 1 puts the cancel button in the second column.
                Grid.SetColumn(cancelButton, 1);
                cancelButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(10, 10, 10, 10));
                cancelButton.Clicked += Btn_CancleUpdate_Clicked;

                var buttonsGrid = new Grid
                {
                    ColumnSpacing = 10
                };
                // Two fixed 120-unit columns match both buttons' WidthRequest of 120. With
                // ColumnSpacing of 10, the row is 120 + 10 + 120 = 250 units wide.
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
                buttonsGrid.Children.Add(updateButton);
                buttonsGrid.Children.Add(cancelButton);

                var layout = new StackLayout
                {
                    Padding = new Thickness(30)
                };
                // Children stack top to bottom in the order they are added: title, question, then
                // buttons.
                layout.Children.Add(titleLabel);
                layout.Children.Add(questionLabel);
                layout.Children.Add(buttonsGrid);

                return layout;
            });
        }
    }
}
