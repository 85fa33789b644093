// Left out of the build: the first-written submit of Galridex_IPGInstallmentPaymentMain through
// Offer_Payment and Galridex_PeymentResult (found nowhere); the built one runs SubmitPayment (Galridex_IPGInstallmentPaymentMain.Payment.cs:
// gateway limits, GetTransferToken, the gateway page).
using SolvoVia.Helper;
using SolvoVia.Views.Loan;
using DNTPersianUtils.Core;
using FormsControls.Base;
using NodaTime;
using NodaTime.Text;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace SolvoVia.Views.IPG
{
    public partial class Galridex_IPGInstallmentPaymentMain : AnimationPage
    {
        /// <summary>
        /// Pays a loan installment with Offer_Payment, sending the loan ID, the entered amount and
        /// the selected gateway's IpgID from a background thread. Back on the main thread, a
        /// positive LoanID in the result means success: a Galridex_PeymentResult for the returned
        /// PaymentId is inserted beneath this page and this page is popped, so the result takes its
        /// place in the stack. Otherwise the submit button is restored and the returned Msg is
        /// shown.
        /// </summary>
        private void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);

            System.Threading.Thread thrd = new System.Threading.Thread(delegate ()
            {
                // Convert.ToInt64 without a culture uses the current culture, and a null
                // PriceEntry.Value converts to 0.
                var Result = galridexWBS.Offer_Payment(
                    Settings.Username,
                    Settings.Password,
                    Settings.HashDeviceID,
                    VamDestinationmodel.CurrentVam.VamID,
                    Convert.ToInt64(PriceEntry.Value),
                    CurrentIPG.IpgID
                );
                MainThread.BeginInvokeOnMainThread(new Action(async () =>
                {
                    if (Result.LoanID > 0)
                    {
                        var page = new Galridex_PeymentResult((int)Result.PaymentId);
                        Navigation.InsertPageBefore(page, this);
                        // Both branches restart the session timer that the click stopped.
                        LogoutTimer.Start();

                        await Navigation.PopAsync();
                    }
                    else
                    {
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                        Btn_SubmitIndicator.IsBusy = false;
                        LogoutTimer.Start();

                        // The alert is not awaited, so the button is already usable while it is on
                        // screen.
                        DisplayAlert("", Result.Msg, "بستن");
                    }
                }));
            });
            thrd.Start();
        }
    }
}
