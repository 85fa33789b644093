/*
 * Handles the submit tap for a card-to-card transfer. The destination card and amount are first
 * checked on the UI thread. A background task then calls the web service in order: account status
 * and withdrawable amount, fee, balance and minimum checks, destination card lookup, transfer
 * token and daily limit. On success it opens the token page with the collected details. The submit
 * label, busy indicator and button act as one busy state: it is set before the task starts, and
 * every failure path restores it on the main thread.
 */
using SolvoVia.Helper;
using FormsControls.Base;
using System;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SolvoVia.Views.Card.Transfer
        {
    public partial class Galridex_TransferCardMain : AnimationPage
    {

        /// <summary>
        /// Async void event handler. The outer try catches exceptions thrown on the UI thread
        /// before or around the background task and returns silently, so a bad amount that makes
        /// long.Parse throw shows no message.
        /// </summary>
        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            try
            {
                // An empty or whitespace destination card stops here; later checks and any service
                // call are skipped.
                if (string.IsNullOrWhiteSpace(CardDestinationEntry.Text))
                {
                    LA_Error.IsVisible = true;
                    LA_Error.Text = "شماره کارت را وارد نمایید";
                }
                else 
                if(string.IsNullOrWhiteSpace(PriceEntry.Value.ToString()) || long.Parse(PriceEntry.Value.ToString()) == 0)
                {
                    // The Persian-formatted price label is hidden while this amount error is
                    // shown.
                    LA_PersianPrice.IsVisible = false;
                    LA_Error.IsVisible = true;
                    LA_Error.Text = "مبلغ تراکنش را وارد کنید";
                }
                else
                {

                        // The label is visible only when no request is running, so a second tap
                        // during a request does nothing.
                        if (Btn_SubmitLabel.IsVisible == true)
                    {

                        // Switches to the busy state: the indicator replaces the label and the
                        // button is disabled until a result path restores them.
                        Btn_SubmitLabel.IsVisible = false;
                        Btn_SubmitIndicator.IsVisible = true;
                        Btn_SubmitIndicator.IsBusy = true;
                        Btn_Submit.IsEnabled = false;

                        // The destination text is read on the UI thread before Task.Run, so the
                        // background work uses this string rather than reading the entry control.
                        var CardNumber = this.CardDestinationEntry.Text;
                        await Task.Run(() =>
                        {
                            try
                            {
                                // A new service client is built for each submission from the
                                // configured service credentials and address.
                                GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                                // Returns the Active flag and AmountWithdrawn for the selected
                                // source account, which is identified by HesabID and HesabType.
                                // Both are used by the checks below.
                                var result = galridexWBS.Amount_To_Be_Bwithdrawn(Settings.Username, Settings.Password, Settings.HashDeviceID,CardSourcemodel.CurrentCard.HesabID,CardSourcemodel.CurrentCard.HesabType);
                                // An inactive account stops the flow. The UI changes are posted to
                                // the main thread because this code runs on a background thread.
                                if (result.Active == false)
                                {
                                    MainThread.BeginInvokeOnMainThread(() =>
                                    {
                                        // Each failure path below uses the same steps: show the
                                        // message in LA_Error, then hide the indicator, re-enable
                                        // the button and show the label again.
                                        LA_Error.IsVisible = true;
                                        LA_Error.Text = "حساب شما مسدود می باشد";
                                        Btn_SubmitIndicator.IsVisible = false;
                                        Btn_SubmitIndicator.IsBusy = false;
                                        Btn_Submit.IsEnabled = true;
                                        Btn_SubmitLabel.IsVisible = true;
                                        
                                    });
                                    return;
                                }
                                // Asks the service for the fee on this amount to this destination
                                // card. A result of -1 is treated as failure.
                                var karmozd = galridexWBS.KarmozdCalculator(Settings.Username, Settings.Password, Settings.HashDeviceID, long.Parse(PriceEntry.Value.ToString()), CardNumber.ToString());
                                if (karmozd == -1)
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
                                // The fee is added to the amount before the comparison. For
                                // example, an amount of 100000 with a fee of 500 needs 100500, so
                                // a withdrawable amount of 100400 fails.
                                if (long.Parse(PriceEntry.Value.ToString()) + karmozd > result.AmountWithdrawn)
                                {
                                    MainThread.BeginInvokeOnMainThread(() =>
                                    {
                                        LA_Error.IsVisible = true;
                                        LA_Error.Text = "موجودی حساب شما کافی نیست";
                                        Btn_SubmitIndicator.IsVisible = false;
                                        Btn_SubmitIndicator.IsBusy = false;
                                        Btn_Submit.IsEnabled = true;
                                        Btn_SubmitLabel.IsVisible = true;
                                    });
                                    return;
                                }
                                // Amounts below 50000 show this error and restore the button,
                                // before the card lookup and the code request.
                                if (long.Parse(PriceEntry.Value.ToString()) < 50000)
                                {
                                    MainThread.BeginInvokeOnMainThread(async() =>
                                    {
                                        LA_Error.IsVisible = true;
                                        LA_Error.Text = "حداقل مبلغ باید 50000 باشد ";
                                        Btn_SubmitIndicator.IsVisible = false;
                                        Btn_SubmitIndicator.IsBusy = false;
                                        Btn_Submit.IsEnabled = true;
                                        Btn_SubmitLabel.IsVisible = true;
                                      });
                                    return;
                                }
                                // Looks up the destination card against the source card. Dashes
                                // are stripped from the stored source number first, so "1234-5678"
                                // is sent as "12345678".
                                var Cardinfo = galridexWBS.Galridex_Sadad_GetCardInfo(Settings.Username, Settings.Password, Settings.HashDeviceID, CardSourcemodel.CurrentCard.CardNumber.Replace("-", ""), CardNumber.ToString());
                                // Only a lookup with IsCorrect true goes on to the token request.
                                // Any other result shows the invalid-card message in the else
                                // branch.
                                if (Cardinfo.IsCorrect == true)
                                {
                                    // Requests the transfer token for the source card, amount and
                                    // destination. The remaining arguments are fixed values passed
                                    // as they are.
                                    var transferToken = galridexWBS.GetTransferToken(Settings.Username, Settings.Password, Settings.HashDeviceID, CardSourcemodel.CurrentCard.CardNumber.Replace("-", ""),0, long.Parse(PriceEntry.Value.ToString()), CardNumber.ToString(), false, Guid.Empty,Guid.Parse("F211A3E7-7DB7-4420-8330-CA6128BD8EF8"),""); // Token
                                    // An empty token is treated as a service failure, and the flow
                                    // stops before the daily limit check.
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
                                    // Runs the daily limit check for this destination, amount and
                                    // customer code after the token has been issued, so a token is
                                    // requested even when this check then fails.
                                    if (!galridexWBS.CheckMaxCardToCardTransferForToday(Settings.Username, Settings.Password, Settings.HashDeviceID, CardNumber.ToString(), long.Parse(PriceEntry.Value.ToString()), Settings.CustomerCode))
                                    {
                                        MainThread.BeginInvokeOnMainThread(() =>
                                        {
                                            LA_Error.IsVisible = true;
                                            LA_Error.Text = "مبلغ درخواستی انتقال از سقف روزانه شما بیشتر است";
                                            Btn_SubmitIndicator.IsVisible = false;
                                            Btn_SubmitIndicator.IsBusy = false;
                                            Btn_Submit.IsEnabled = true;
                                            Btn_SubmitLabel.IsVisible = true;
                                        });
                                        return;
                                    }
                                    if (!string.IsNullOrWhiteSpace(PriceEntry.Value.ToString()))
                                    {
                                        // Navigation runs on the main thread because it builds a
                                        // page and touches UI controls from the background task.
                                        MainThread.BeginInvokeOnMainThread(async () =>
                                        {
                                            // The token page receives the source model, holder
                                            // name, bank, amount, fee, description, token, the
                                            // full card info and bankImages. The same parsed
                                            // amount that passed the checks above is passed on.
                                            var h = new Galridex_TransferCardToken(CardSourcemodel, Cardinfo.cardHolderName, CardNumber.ToString(), Cardinfo.BankName, long.Parse(PriceEntry.Value.ToString()), karmozd, DescriptionEntry.Text, transferToken, Cardinfo, bankImages);
                                            // The code page has its own countdown; this one starts
                                            // again on Appearing when the user comes back.
                                            LogoutTimer.Stop();
                                            // The push is awaited inside the posted callback, so
                                            // the background task does not wait for navigation to
                                            // finish.
                                            await Navigation.PushAsync(h);
                                        });
                                    }
                                    else
                                    {
                                        LA_Error.IsVisible = true;
                                        LA_Error.Text = "مبلغ وارد شده صحیح نمی باشد";
                                    }
                                }
                                else
                                {
                                   
                                    // The destination card lookup did not return IsCorrect, so the
                                    // card-number error is shown and the button is restored.
                                    MainThread.BeginInvokeOnMainThread(() =>
                                    {
                                        LA_Error.IsVisible = true;
                                        LA_Error.Text = "شماره کارت وارد شده صحیح نمی باشد";
                                        Btn_SubmitIndicator.IsVisible = false;
                                        Btn_SubmitIndicator.IsBusy = false;
                                        Btn_Submit.IsEnabled = true;
                                        Btn_SubmitLabel.IsVisible = true;
                                    });
                                    return;
                                }
                                // Reached after the navigation or the amount-error branch. It is
                                // posted after the navigation callback, so the button is usable
                                // again when the user returns to this page.
                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    
                                    Btn_SubmitIndicator.IsVisible = false;
                                    Btn_SubmitIndicator.IsBusy = false;
                                    Btn_Submit.IsEnabled = true;
                                    Btn_SubmitLabel.IsVisible = true;
                                });
                            }
                            catch
                            {
                                // Any exception from the service calls or from parsing in the
                                // background task lands here. The alert is awaited before the busy
                                // state is restored, so the button stays disabled until the alert
                                // is closed.
                                MainThread.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                                    Btn_SubmitIndicator.IsVisible = false;
                                    Btn_SubmitIndicator.IsBusy = false;
                                    Btn_Submit.IsEnabled = true;
                                    Btn_SubmitLabel.IsVisible = true;
                                   
                                });
                                return;
                            }


                        });
                    }
                }
            }
            catch { return; }
           

        }

    }
}
