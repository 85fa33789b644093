/*
 * Checks the one-time token the user typed against the expected token, and only on a match calls
 * the card-transfer web service. The service gets the source and destination card numbers, card
 * details, amount, fee and request code. A non-empty reference ID opens a receipt page that
 * replaces this page. An empty token, a wrong token, an empty reference ID or any exception shows
 * an error and restores the submit button to its idle state, with all UI work sent to the main
 * thread.
 */
using System;
using System.Timers;
using SolvoVia.Helper;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace SolvoVia.Views.Card.Transfer
{
    public partial class Galridex_TransferCardToken : FormsControls.Base.AnimationPage
    {
        private async void SubmitTransfer()
        {
            try
            {
                // Checking for empty first keeps the trimmed comparison below from running on a
                // null entry, which would otherwise throw and end up in the generic catch.
                if (string.IsNullOrEmpty(TokenEntry.Text))
                {
                    // UI changes go through the main thread so labels and buttons can be updated
                    // whichever thread runs this method.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        LA_Error.IsVisible = true;
                        LA_Error.Text = "رمز یکبارمصرف را وارد نمایید";
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                    return;
                }
                // Both sides are trimmed, so surrounding spaces are ignored, but the comparison is
                // otherwise exact and case-sensitive.
                if (TransferTokenObject.Token.Trim() == TokenEntry.Text.Trim())
                {
                    // A new service client is built from the configured credentials on each
                    // submit.
                    GalridexWBS WBSServiceClient =
                            new GalridexWBS(
                                Config.WbsUsername,
                                Config.WbsPassword,
                                Config.WbsUrl);
                    // Dashes are stripped from both card numbers, so "6037-9911-2233-4455" is sent
                    // as "6037991122334455". The call blocks until the service returns a reference
                    // ID.
                    var RefID = WBSServiceClient.Galridex_Sadad_CardTransfer(
                        Settings.Username,
                        Settings.Password,
                        Settings.HashDeviceID,
                        CardSourcemodel.CurrentCard.CardNumber.Replace("-", ""),
                        CardDestination.Replace("-", ""),
                        Cardinfo.GalridexUID,
                        Cardinfo.cardHolderName,
                        Cardinfo.SadadAccessToken,
                        Cardinfo.VerifyID,
                        Price,
                        TransferTokenObject.RequestCode.ToString(),
                        TokenEntry.Text.Trim(),
                        DestinationName,
                        (int)Karmozd,
                        Settings.CustomerCode);
                    // A null or empty reference ID is treated as a failed transfer.
                    if (!string.IsNullOrEmpty(RefID))
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            var direct = new Galridex_TransferCardReciption(
                        CardSourcemodel,
                        DestinationName,
                        CardDestination.Replace("-", ""),
                        BankName,
                        Price,
                        Karmozd,
                        Description,
                        DateTime.Now.ToPersianDateString(DateTimeExtension.PersianDateType.ShortDateTime),
                        RefID.ToString(), bankImages);
                            // The receipt is inserted beneath this page before popping, so the
                            // receipt ends up on top and Back does not return to the token page.
                            // Popping first would leave this page out of the stack for the insert.
                            Navigation.InsertPageBefore(
                                direct, this);
                                await Navigation.PopAsync();
                        });
                    
                    }
                    else
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = "خطای سیستمی انتقال وجه";
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                        });


                    }
                }
                else
                {
                    // On a wrong token, no service call is made.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        LA_Error.IsVisible = true;
                        LA_Error.Text = "رمز یکبارمصرف اشتباه است";
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });

                }
            }
            catch
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // Stopping and starting LogoutTimer restarts its countdown after an error.
                    LogoutTimer.Stop();
                    LogoutTimer.Start();

                    // Awaiting the alert means the button is restored only after the user
                    // dismisses it.
                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

                    Btn_SubmitIndicator.IsVisible = false;
                    Btn_SubmitIndicator.IsBusy = false;
                    Btn_Submit.IsEnabled = true;
                    Btn_SubmitLabel.IsVisible = true;
                });
            }

        }
    }
}
