/*
 * Handles taps on three main-page buttons. Two open in-app pages: an account-to-card transfer page
 * and a bill payment page. The third opens a URL in the external browser. Every handler stops
 * LogoutTimer first. The two page handlers show a spinner and disable their button, then start a
 * thread that only queues page creation and navigation back onto the main thread, where the button
 * is restored after the push.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading;

using SolvoVia.Views.BillPayment;
using SolvoVia.Views.Sheba.HesabToCard;
using System.Timers;

namespace SolvoVia.Views
{
    public partial class Galridex_MainPage : ContentPage
    {
        private async void Btn_HesabToCard_Clicked(object sender, EventArgs e)
        {
            // Swap the icon for a spinner and disable the button, so repeated taps cannot push
            // extra pages while this one opens.
            Btn_HesabToCardIndicator.IsBusy = true;
            Btn_HesabToCardIndicator.IsVisible = true;
            Btn_HesabToCard.IsEnabled = false;
            IMG_Btn_HesabToCard.IsVisible = false;

            try
            {
                // The logout timer is stopped before navigating away; nothing in these handlers
                // restarts it.
                LogoutTimer.Stop();

                // The thread does no work of its own; it only posts the callback to the main
                // thread, so this handler returns right after Start.
                var thread = new Thread(new ThreadStart(() =>
                {

                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        Hesab.Transfer.HesabToCard.Galridex_TransferHesabToCardZalvotoMain newPage = new Hesab.Transfer.HesabToCard.Galridex_TransferHesabToCardZalvotoMain();
                        // Controls are restored only after PushAsync completes, so the spinner
                        // stays up until the new page is on the stack.
                        await Navigation.PushAsync(newPage);

                        //========================
                        LA_Btn_HesabToCard.IsVisible = true;

                        Btn_HesabToCardIndicator.IsBusy = false;
                        Btn_HesabToCardIndicator.IsVisible = false;
                        Btn_HesabToCard.IsEnabled = true;
                        IMG_Btn_HesabToCard.IsVisible = true;
                    });
                }));
                thread.Start();
                return;
            }
            catch
            {
                Btn_IPGHesab.IsEnabled = true;
                // Reached only if code up to thread.Start throws; exceptions inside the
                // main-thread callback are not caught here.
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                return;
            }
        }//Btn_HesabToCard_Clicked
        





        private async void Btn_BillPayment_Clicked(object sender, EventArgs e)
        {
            Btn_BillPaymentIndicator.IsBusy = true;
            Btn_BillPaymentIndicator.IsVisible = true;
            Btn_BillPayment.IsEnabled = false;
            IMG_Btn_BillPayment.IsVisible = false;

            try
            {
                LogoutTimer.Stop();

                var thread = new Thread(new ThreadStart(() =>
                {

                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        // The page receives rotatorHesab2's selected index as read when the
                        // callback runs on the main thread.
                        Galridex_BillPaymentMain newPage = new Galridex_BillPaymentMain(rotatorHesab2.SelectedIndex);

                        await Navigation.PushAsync(newPage);

                        //========================
                        LA_Btn_HesabToCard.IsVisible = true;

                        Btn_BillPaymentIndicator.IsBusy = false;
                        Btn_BillPaymentIndicator.IsVisible = false;
                        Btn_BillPayment.IsEnabled = true;
                        IMG_Btn_BillPayment.IsVisible = true;
                    });
                }));
                thread.Start();
                return;
            }
            catch
            {
                Btn_IPGHesab.IsEnabled = true;
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                return;
            }

        }//Btn_BillPayment_Clicked
        //================================











        private async void Btn_NewCard_Clicked(object sender, EventArgs e)
        {
            // Disabled until OpenAsync returns, which blocks repeated browser launches.
            Btn_VirtualCounter.IsEnabled = false;
            LogoutTimer.Stop();

            await Browser.OpenAsync(Config.VirtualCounterUrl, BrowserLaunchMode.External);

            Btn_VirtualCounter.IsEnabled = true;
        }//Btn_NewCard_Clicked



    }//Class Galridex_MainPage
}
