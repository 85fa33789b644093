/*
 * Handles the submit button of a payment page by running the whole flow on a background task. It
 * fetches payment gateways from galridexWBS and picks the auto-selected one. It then checks the
 * entered amount against that gateway's limits, checks that the source account is active, and
 * requests a transfer token. Each failed check goes back to the main thread to show a message in
 * LA_Error and reset the button, its label and the indicator to idle. On success it stops
 * LogoutTimer and opens the payment page in the browser. An exception from the checks or service
 * calls ends in one catch, which shows an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SolvoVia.Helper;
using FormsControls.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Loan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_InstallmentPaymentForOthersMain : AnimationPage
    {
             
     

        /// <summary>
        /// Any change to a control inside the task goes through MainThread.BeginInvokeOnMainThread,
        /// because the task does not run on the UI thread.
        /// </summary>
        async void btn_Submit_Clicked(object sender, EventArgs e)
        {
            
                // This work runs on a background thread. Errors thrown inside are
                // handled only by the try/catch within this lambda.
                await Task.Run(() => 
                {

                try
                {
                    List<Ipg> IPGList = new List<Ipg>();
                    Ipg CurrentIPG = new Ipg();

                    IPGList = galridexWBS.GetIPG(Settings.Username, Settings.Password, Settings.HashDeviceID);
                    // First() throws when no gateway has AutoSelect set, which leads to the catch
                    // and its alert. If several gateways are flagged, the first in the service's
                    // order is used.
                    CurrentIPG = IPGList.Where(x => x.AutoSelect == true).First();

                    // The same GUID literal is also passed to GetTransferToken below, so the two
                    // must change together.
                    Settings.IPGPaymentType = Guid.Parse("645C8FCF-818B-498F-82B9-E6035F9EAC10");

                    // The amount is parsed from the string form of PriceEntry.Value, so a
                    // non-integer text such as "1500.50" makes long.Parse throw and ends in the
                    // catch. For example, with MaxPriceTransfer 500000000, entering 600000000
                    // shows the maximum message and stops before any further service call.
                    if (long.Parse(PriceEntry.Value.ToString()) > CurrentIPG.MaxPriceTransfer.Value)
                    {
                        // Every early-exit branch repeats the same four resets so the submit
                        // controls return to idle, and any new branch needs them too.
                        MainThread.BeginInvokeOnMainThread(() => {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = " حداکثر مبلغ برای این درگاه  " + CurrentIPG.MaxPriceTransfer.Value.ToString() + "ریال می باشد";
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                        });
                        return;
                    }

                    // This runs only after the maximum check passes, and an amount equal to
                    // MinPriceTransfer passes it.
                    if (long.Parse(PriceEntry.Value.ToString()) < CurrentIPG.MinPriceTransfer.Value)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = " حداقل مبلغ برای این درگاه  " + CurrentIPG.MinPriceTransfer.Value.ToString() + "ریال می باشد";
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                        });
                        return;
                    }


                    // This asks the service about HesabSourcemodel.CurrentHesab. If the result's
                    // Active flag is false, the flow stops with an account message before any
                    // token is requested.
                    if (!galridexWBS.Amount_To_Be_Bwithdrawn(Settings.Username, Settings.Password, Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.hesabID, HesabSourcemodel.CurrentHesab.HesabType).Active)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = "حساب شما مسدود می باشد";
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                        });
                        return;
                    }
                

                    // LoanID is passed as a string in two argument positions, along with the
                    // amount parsed again, the chosen gateway's UidIpg and the same payment-type
                    // GUID.
                    TransferToken transferToken = galridexWBS.GetTransferToken(Settings.Username, Settings.Password, Settings.HashDeviceID,OfferPrice.LoanID.ToString() ,0, Int64.Parse(PriceEntry.Value.ToString()), OfferPrice.LoanID.ToString(), false,CurrentIPG.UidIpg,Guid.Parse("645C8FCF-818B-498F-82B9-E6035F9EAC10"), string.Empty);
                    // A null or empty Token is the failure signal here. A null transferToken would
                    // instead throw on this line and go to the catch.
                    if (string.IsNullOrEmpty(transferToken.Token))
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = "خطای سیستمی : دوباره تلاش کنید";
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                        });
                        return;
                    }

                    else
                    {
                        //success

                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                        });




                        // This is queued after the reset above, so the controls are restored
                        // first. The browser then opens Config.PaymetURl + "/ipg/pay/" +
                        // RequestCode, and LogoutTimer is left stopped on this path.
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            LogoutTimer.Stop();
                            await Xamarin.Essentials.Browser.OpenAsync(Config.PaymetURl + "/ipg/pay/" + transferToken.RequestCode.ToString(), Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);

                        });


                    }

                }
                catch
                {
                     // Stop followed by Start restarts LogoutTimer. The controls are reset only
                     // after the user closes the alert, because the resets follow the awaited
                     // DisplayAlert.
                     MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        LogoutTimer.Stop();
                        LogoutTimer.Start();
                        await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                  

                }
            });

        }
    }
}
