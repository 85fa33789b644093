/*
 * Builds the view for a popup asking whether to update: a title, a question and a row of two
 * buttons, each wired to a click handler on this page. CreateUpdatePopupTemplate wraps the content
 * method in a DataTemplate, so the views are built when the template is used, not when it is
 * created.
 */
using SolvoVia.ViewModels;
using SolvoVia.Views;
using FormsControls.Base;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Syncfusion.XForms.PopupLayout;
using SolvoVia.Controls;

namespace SolvoVia.Views
{
    public partial class Galridex_LoginPage : AnimationPage
    {
        #region Property

        #endregion

        private DataTemplate CreateUpdatePopupTemplate()
        {
            // The method group is the template's factory, so each use of the template calls it
            // again and gets its own views and button subscriptions.
            return new DataTemplate(CreateUpdatePopupContent);
        }

        private object CreateUpdatePopupContent()
        {
            // Children stack vertically in the order they are added: title, question, then the
            // button row.
            var updateLayout = new StackLayout
            {
                Padding = new Thickness(30)
            };

            updateLayout.Children.Add(new Label
            {
                FontSize = 18,
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold",
                Text = "بروز رسانی نسخه",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            });

            updateLayout.Children.Add(new Label
            {
                FontSize = 14,
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold",
                Text = "آیا مایل به بروزرسانی هستید؟",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            });

            // Two fixed 120-unit columns with 10 units of spacing give a button row 250 units wide
            // (120 + 10 + 120).
            var buttonGrid = new Grid
            {
                ColumnSpacing = 10
            };
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });

            // The confirm button ("بلی", yes) goes in column 0, on a red background.
            var btnUpdateCheckversion = new SfButton
            {
                StyleId = "Btn_UpdateCheckversion",
                FontSize = 14,
                WidthRequest = 120,
                HeightRequest = 40,
                Text = "بلی",
                FontFamily = "IranSans",
                BackgroundColor = Color.Red
            };
            Grid.SetColumn(btnUpdateCheckversion, 0);
            // The rounding comes from SfBorder.CornerRadiusProperty set as a Thickness of 10 on
            // each corner.
            btnUpdateCheckversion.SetValue(SfBorder.CornerRadiusProperty, new Thickness(10, 10, 10, 10));
            // Each build creates a new button, so each button gets exactly one subscription.
            btnUpdateCheckversion.Clicked += Btn_UpdateCheckversion_Clicked;
            buttonGrid.Children.Add(btnUpdateCheckversion);

            var btnCancleUpdate = new SfButton
            {
                StyleId = "Btn_CancleUpdate",
                FontSize = 14,
                WidthRequest = 120,
                HeightRequest = 40,
                Text = "خیر",
                FontFamily = "IranSans",
                BackgroundColor = Color.DimGray
            };
            // The decline button ("خیر", no) goes in column 1, in dim grey.
            Grid.SetColumn(btnCancleUpdate, 1);
            btnCancleUpdate.SetValue(SfBorder.CornerRadiusProperty, new Thickness(10, 10, 10, 10));
            btnCancleUpdate.Clicked += Btn_CancleUpdate_Clicked;
            buttonGrid.Children.Add(btnCancleUpdate);

            // The grid is added last, so the buttons sit below both labels.
            updateLayout.Children.Add(buttonGrid);

            // The return type is object so the method matches the Func<object> that the
            // DataTemplate constructor takes.
            return updateLayout;
        }
    }
}
