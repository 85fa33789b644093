// Left out of the build: the first-written picture and text receipts of
// Galridex_TransferHesabToCardZalvotoReciption, shown through PopUpPic and ViewShare (found nowhere); the
// built ones take the picture from ZalvotoNovin_Report_Hesab_To_CardTransfer and hand both to Share.
using System;
using System.Timers;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;
using Xamarin.Essentials;
using SolvoVia.ViewModels;
using Xamarin.Forms.Internals;
using SolvoVia.Helper;
using SolvoVia.Models;
using SolvoVia.Models.GetModels;
using SolvoVia.Properties;
using SolvoVia.Views.Hesab.Document;
using SolvoVia.Views.Hesab.TransferHesab;

namespace SolvoVia.Views.Hesab.Transfer.HesabToCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferHesabToCardZalvotoReciption : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Both handlers show a receipt in a popup: Btn_Getpic_Clicked renders Img_BillHeader,
        /// Btn_BillFooter and Stack_Bill into one picture through ViewShare.GenerateResultImage,
        /// and Btn_GetText_Clicked takes ReceiptText from the current account of the page's
        /// HesabSourceViewModel binding context. Each one restarts the session timer, swaps its
        /// button labels for a busy indicator, then hands the work to a new thread so the click
        /// returns at once.
        /// </summary>
        private async void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            // Stop followed by Start restarts the full session interval, so pressing either button
            // counts as activity.
            LogoutTimer.Stop();
            LogoutTimer.Start();
            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;

            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;

            System.Threading.Thread thread = new Thread(async () => {

                await PopUpPic.ShowPopAsyn(ViewShare.GenerateResultImage(Img_BillHeader, Btn_BillFooter, Stack_Bill), this);
            });
            thread.Start();
        }

        private async void Btn_GetText_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            Btn_GetTextIndicator.IsVisible = true;
            Btn_GetTextIndicator.IsBusy = true;

            Btn_GetText.IsEnabled = false;
            Btn_GetText_LB1.IsVisible = false;
            Btn_GetText_LB2.IsVisible = false;

            System.Threading.Thread thread = new Thread(async () =>
            {

                // The cast needs BindingContext to be a HesabSourceViewModel with CurrentHesab
                // set; otherwise this thread throws.
                await PopUpPic.ShowPopAsyn( ((HesabSourceViewModel) this.BindingContext).CurrentHesab.ReceiptText, this);
            });
            thread.Start();
        }
    }
}
