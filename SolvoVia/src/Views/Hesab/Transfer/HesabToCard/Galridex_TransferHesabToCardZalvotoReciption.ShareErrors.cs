/*
 * Two failure handlers show the same error alert and, once it is dismissed, hide one busy
 * indicator and re-enable its button and labels.
 */
using SolvoVia.Helper;
using FormsControls.Base;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Transfer.HesabToCard
{
    public partial class Galridex_TransferHesabToCardZalvotoReciption : AnimationPage
    {
        /// <summary>
        /// Resets the Btn_Getpic controls; being async void, it cannot be awaited, so callers
        /// continue before the alert closes.
        /// </summary>
        async void OnGetPicFailed()
        {
                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    Btn_GetpicIndicator.IsVisible = false;
                    Btn_GetpicIndicator.IsBusy = false;
                    Btn_Getpic.IsEnabled = true;
                    Btn_Getpic_LB1.IsVisible = true;
                    Btn_Getpic_LB2.IsVisible = true;
        }
        /// <summary>
        /// Same steps as OnGetPicFailed but for the Btn_GetText controls.
        /// </summary>
        async void OnGetTextFailed()
        {
            await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            Btn_GetTextIndicator.IsVisible = false;
            Btn_GetTextIndicator.IsBusy = false;
            Btn_GetText.IsEnabled = true;
            Btn_GetText_LB1.IsVisible = true;
            Btn_GetText_LB2.IsVisible = true;
        }
    }

}
