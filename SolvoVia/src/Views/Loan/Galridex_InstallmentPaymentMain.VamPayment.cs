// Left out of the build: the first-written handlers of Galridex_InstallmentPaymentMain, which pay through
// VamPayment_Request (to Galridex_InstallmentPaymentReciept) and WithDrawRegistration (to PaymentWebView1),
// all found nowhere; the buttons run Btn_SubmitIndicatorClick and Btn_Submit_IPG_Click (Galridex_InstallmentPaymentMain.Submit.cs, GalridexWBS).
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using SolvoVia.ViewModels.Loan;
using Plugin.DeviceInfo;
using System;
using System.Linq;
using System.Threading;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Timer = System.Timers.Timer;

namespace SolvoVia.Views.Loan
{
    public partial class Galridex_InstallmentPaymentMain : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Offers two ways to pay the selected loan's installment, each calling the service on a
        /// new thread and reporting back through MainThread.BeginInvokeOnMainThread.
        /// Btn_Submit_Clicked pays from the selected account with VamPayment_Request and, on
        /// ErrCode 0, opens Galridex_InstallmentPaymentReciept with the returned receipt.
        /// Btn_IPG_Payment_Clicked registers a gateway withdrawal with WithDrawRegistration and,
        /// for a positive result, opens PaymentWebView1 on the returned RedirectUrl. Both handlers
        /// drive the same submit button and indicator, so either one locks and restores Btn_Submit.
        /// </summary>
        private void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            // The session timer is stopped here, and neither handler restarts it.
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
            Thread SDThr = new Thread(() =>
            {
                try
                {
                    // The account goes by its HA value and the amount as PriceEntry.Value, both
                    // read on this worker thread.
                    VamRecipt Result = galridexWBS.VamPayment_Request(Settings.Username, Settings.Password, Settings.HashDeviceID, this.VamDestinationmodel.CurrentVam.VamID, this.HesabSourcemodel.CurrentHesab.HA, this.PriceEntry.Value, "");
                    if (Result.ErrCode == 0)
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            Galridex_InstallmentPaymentReciept Reciept = new Galridex_InstallmentPaymentReciept(Result);
                            // The button is restored only after the modal receipt has been pushed,
                            // so it stays locked during the push.
                            await Navigation.PushModalAsync(Reciept, true);
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;

                        });
                    }
                    else
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            // The failure alert is not awaited, so the button comes back while the
                            // service's Message is still on screen.
                            DisplayAlert("", Result.Message, "بستن");
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;

                        });

                }
                catch
                {

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // Any exception, including a null Result, gets this generic retry alert.
                        DisplayAlert("", "لطفا دوباره تلاش کنید  ", "بستن");
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;

                    });

                }

            });

            SDThr.Start();
        }
        /// <summary>
        /// Needs a selected account and loan: HesabSourcemodel.CurrentHesab and
        /// VamDestinationmodel.CurrentVam are read on the worker thread.
        /// </summary>
        private void Btn_IPG_Payment_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            // This handler toggles Btn_Submit's controls, the same ones the account payment uses.
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
            Thread SDThr = new Thread(() =>
            {
                try
                {
                    // The device's own ID from CrossDeviceInfo is sent alongside
                    // Settings.HashDeviceID.
                    string deviceID = CrossDeviceInfo.Current.Id.ToReadableVersion();
                    var IPG_RESPONSE = galridexWBS.WithDrawRegistration(Settings.Username, Settings.Password,
                        Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.HA, 0, 0, PriceEntry.Value, deviceID,
                        "", VamDestinationmodel.CurrentVam.VamID,
                        (enIPGType)CurentIPGType.SaderatPayment);
                    // Only a result above zero counts as registered; zero or below shows
                    // resultStr.
                    if (IPG_RESPONSE.result > 0)
                    {

                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            // PushModalAsync is not awaited, so the button is restored as soon as
                            // the push starts.
                            Navigation.PushModalAsync(
                               new PaymentWebView1("", IPG_RESPONSE.RedirectUrl, "", ""), true);
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;

                        });

                    }
                    else
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert("", IPG_RESPONSE.resultStr, "بستن");
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                        });

                    }
                }
                catch (Exception ex)
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        // Unlike the account payment, this path shows the exception's own message.
                        await DisplayAlert("", ex.Message, "بستن");
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                }

            });

            SDThr.Start();
        }

    }
}
