// Left out of the build: the first-written submit of Galridex_CardActiveDeactiveToken through
// AddTransactionInfoAsync, TransActionType and WBSRes (found nowhere). The built submit (Galridex_CardActiveDeactiveToken.Submit.cs) checks the code
// and calls CardDeactive (GalridexWBS).
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using SolvoVia.Events;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Card.ActiveDeactive
{
    public partial class Galridex_CardActiveDeactiveToken : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// The UI is switched into its busy state here, on the UI thread, before any work starts.
        /// Each failure path on the worker restores the controls and the logout timer through the
        /// main thread. The success path does neither, because it leaves the page with
        /// PopToRootAsync.
        /// </summary>
        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            // The logout timer is held while the request runs and restarted on every failure path,
            // so a slow call cannot log the user out mid-request.
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            // The async lambda runs as async void. The thread ends at its first await and the rest
            // resumes elsewhere, which is why every UI change below goes through
            // MainThread.BeginInvokeOnMainThread.
            var ProThread = new System.Threading.Thread(async () =>
            {
                //Actions

                if (string.IsNullOrEmpty(TokenEntry.Text))
                {
                    // For an empty code, the error is shown and every control and the timer are
                    // put back before the early return, so no request is sent.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        LA_Error.Text = "کد فعالسازی را وارد کنید";
                        LA_Error.IsVisible = true;
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                        LogoutTimer.Start();
                    });
                    // Returns from the thread's lambda only. The click handler itself has already
                    // finished after ProThread.Start.
                    return;
                }
                try
                {
                    // A new GalridexWBS is built for each submit from the credentials and URL held
                    // in Config.
                    var WbsService = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    // Sends a CloseCard transaction made of every field of TransferTokenObject,
                    // plus Settings.Username and Settings.HashDeviceID. The arguments are
                    // positional, so their order must match the service method's parameter list.
                    var TransResult = await WbsService.AddTransactionInfoAsync(
                    TransActionType.CloseCard,
                    TransferTokenObject.SourceCardNumber,
                    TransferTokenObject.DestinationCardNumber,
                    TransferTokenObject.DestinationAccountNumber,
                    TransferTokenObject.DestinationIban,
                    TransferTokenObject.Amount,
                    TransferTokenObject.Token,
                    TransferTokenObject.TokenId,
                    Settings.Username,
                    TransferTokenObject.ReferenceID,
                    TransferTokenObject.SecondPassword,
                    TransferTokenObject.TransActionSource,
                    Settings.HashDeviceID,
                    TransferTokenObject.DateTime,
                    TransferTokenObject.cifNumber,
                    TransferTokenObject.OkResutlt,
                    TransferTokenObject.FromUsername,
                    TransferTokenObject.FromPassword,
                    TransferTokenObject.RRN,
                    TransferTokenObject.sessionID,
                    TransferTokenObject.TransaferDescription,
                    TransferTokenObject.AddTransferDescription,
                    TransferTokenObject.MessageStatus
                    );
                    // The result is examined on the main thread because both branches touch
                    // controls and navigation.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        if (TransResult.Status == WBSRes.OK)
                        {
                            // The notification popup stays up for Config.ShowPopupTime and is
                            // dismissed before the stack is popped to the root.
                            popupnotification.Show();
                            await Task.Delay(Config.ShowPopupTime);
                            popupnotification.Dismiss();

                            await Navigation.PopToRootAsync();

                        }
                        else
                        {
                            // The alert is awaited, so the controls stay disabled until it is
                            // closed. LA_Error gets the message text, but its visibility is left
                            // as it was.
                            await DisplayAlert("خطا", TransResult.Message, "بستن");
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                            LogoutTimer.Start();
                            LA_Error.Text = TransResult.Message;
                        }


                    });
                }
                catch
                {
                    // Catches any exception from building the service or from the call. The
                    // label's text is set while the label is hidden, and the button, indicator and
                    // timer are restored.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        LA_Error.Text = "خطا در حذف کارت";
                        LA_Error.IsVisible = false;
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                        LogoutTimer.Start();
                    });
                }
            });
            // The handler returns right after starting the thread. The result is delivered only
            // through the main-thread callbacks.
            ProThread.Start();
        }
    }
}
