// Left out of the build: Galridex_CardActiveDeactive.Layout.cs's repeat Home, Back and reason handlers and its submit through
// CardService.BlockCard and Galridex_MessageBox (found nowhere). The built handlers are those of the .xaml.cs piece.
using SolvoVia.Converters;
using FormsControls.Base;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.PopupLayout;
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Card.ActiveDeactive
{
    public partial class Galridex_CardActiveDeactive : AnimationPage
    {
        /// <summary>
        /// Pops every page above the root off the navigation stack, so Home returns to the first
        /// page whatever the depth.
        /// </summary>
        private async void Btn_Home_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Pops only this page, returning to the one that pushed it.
        /// </summary>
        private async void Btn_Back_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Index 0 counts as "no reason chosen" and any higher index as a real reason. The
        /// ColorConverter resource is asked with false for a real reason and true for index 0, both
        /// with the parameter "3", so the border color tracks whether the choice is valid.
        /// </summary>
        private void Cmb_Reason_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // With nothing selected (SelectedIndex -1), neither branch runs and the border keeps
            // its current color.
            if (Cmb_Reason.SelectedIndex > 0)
            {
                // Dropping focus closes the open dropdown once a real reason is picked. The error
                // label is hidden because the check it reported now passes.
                Cmb_Reason.Unfocus();
                Cmb_Reason.BorderColor = Cmb_Reason.BorderColor = (Color)((IValueConverter)Resources["ColorConverter"]).Convert(false, typeof(Color), "3", null);
                LA_Error.IsVisible = false;
            }
            else
            if (Cmb_Reason.SelectedIndex == 0)
                Cmb_Reason.BorderColor = Cmb_Reason.BorderColor = (Color)((IValueConverter)Resources["ColorConverter"]).Convert(true, typeof(Color), "3", null); ;
        }

        /// <summary>
        /// Uses the same rule as the selection handler: only an index above 0 is sent. The index
        /// itself goes to CardService.BlockCard as the reason, beside the current card's ID cast to
        /// int.
        /// </summary>
        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            if (Cmb_Reason.SelectedIndex > 0)
            {
                // The indicator stays busy across the awaited call and the awaited message box. It
                // is cleared only after the user dismisses whichever message appears.
                Btn_SubmitIndicator.IsBusy = true;
                var result = await CardService.BlockCard((int)CurrentCard.ID, Cmb_Reason.SelectedIndex);
                // A false Success shows the server's own Message as the error text.
                if (result.Success == true)
                {
                    await Galridex_MessageBox.Show("موفقیت", "عملیات ابطال کارت با موفقیت انجام شد", "اوکی");
                }
                else
                {
                    await Galridex_MessageBox.Show("خطا", result.Message, "اوکی");
                }
                Btn_SubmitIndicator.IsBusy = false;
            }
            else
                LA_Error.IsVisible = true;
        }
    }
}
