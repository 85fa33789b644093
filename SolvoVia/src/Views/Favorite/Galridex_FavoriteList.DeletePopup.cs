/*
 * Builds the favorites page's delete-confirmation popup: a centered prompt above a row of two
 * buttons, confirm and cancel. The content is given to Popup_Delete as a DataTemplate factory, so
 * the popup creates the views itself, and each button sends its click to a page handler.
 * Popup_Delete must already exist when InitializePopupDelete runs.
 */
using FormsControls.Base;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Favorite
{
    public partial class Galridex_FavoriteList : AnimationPage
    {
        void InitializePopupDelete()
	    {
            // InitializeComponent calls this once Popup_Delete (the confirm-delete popup's view)
            // exists. The template is a factory, so each time the popup builds its content it gets
            // new controls.
            Popup_Delete.ContentTemplate = new DataTemplate(() =>
            {
                Label Label_PopupText = new Label
                {
                    FontSize = 18,
                    TextColor = Color.Black,
                    FontFamily = "IranSans-Bold",
                    Text = "آیا از حذف اطمینان دارید؟",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(Label_PopupText, 0);
                // WidthRequest matches the 120-unit column it sits in, so the button fills its
                // cell exactly.
                SfButton Btn_ConFirmDelete = new SfButton
                {
                    Text = "بلی",
                    FontFamily = "IranSans",
                    BackgroundColor = Color.Red,
                    WidthRequest = 120,
                    CornerRadius = new Thickness(10, 10, 10, 10),
                };
                // Each template call makes a new button, so this subscription never stacks on an
                // earlier instance, and every copy reaches the same page handler.
                Btn_ConFirmDelete.Clicked += Btn_ConFirmDelete_Clicked;
                Grid.SetColumn(Btn_ConFirmDelete, 0);
                // Cancel mirrors the confirm button, differing only in text, color and click
                // handler.
                SfButton Btn_CancleDelete = new SfButton
                {
                    Text = "خیر",
                    FontFamily = "IranSans",
                    BackgroundColor = Color.DimGray,
                    WidthRequest = 120,
                    CornerRadius = new Thickness(10, 10, 10, 10),
                };
                Btn_CancleDelete.Clicked += Btn_CancleDelete_Clicked;
                // Column 1 places cancel beside confirm: two fixed 120-unit columns plus 10 of
                // spacing span 250 units.
                Grid.SetColumn(Btn_CancleDelete, 1);
                //control delete favorite
                Grid Grid_PopupButtons = new Grid
                {
                    ColumnSpacing = 10,
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition{Width=new GridLength(120)},
                        new ColumnDefinition{Width=new GridLength(120)},
                    },
                    Children = { Btn_ConFirmDelete, Btn_CancleDelete }
                };
                // StackLayout stacks vertically by default, so the prompt sits above the buttons,
                // with 30 units of padding on every side.
                StackLayout Stack_PopupContent = new StackLayout
                {
                    Padding = 30,
                    Children = { Label_PopupText, Grid_PopupButtons }
                   
                };
                return Stack_PopupContent;
            });
        }
    }
}
