/*
 * Handles the submit button on the card token page. It first checks the entered one-time code
 * against TransferTokenObject.Token. If they match, it calls CardDeactive on the Galridex web
 * service and, on success, replaces this page with the receipt page. Each failure path (empty
 * input, wrong code, a false service result or any exception) marshals to the main thread to show
 * an error, hide the busy indicator and re-enable the button.
 */
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using System;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Card.ActiveDeactive
{
	public partial class Galridex_CardActiveDeactiveToken : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// As an async void handler, its exceptions are not returned to any caller, so the catch
        /// below is the only place failures are handled.
        /// </summary>
        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A null or empty entry stops here, before any comparison or service call.
                if (string.IsNullOrEmpty(TokenEntry.Text))
                {
                    MainThread.BeginInvokeOnMainThread(() =>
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

                // Both sides are trimmed, so surrounding spaces don't matter, but the match is
                // ordinal and case-sensitive. A null stored token throws here and ends in the
                // catch block.
                if (TransferTokenObject.Token.Trim() == TokenEntry.Text.Trim())
                    {

                        GalridexWBS ws = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);


                        // Dashes are stripped from the card number, so "1234-5678" is sent as
                        // "12345678". The trimmed token is sent, and the request code is converted
                        // to a string.
                        if (ws.CardDeactive(Settings.Username, Settings.Password, Settings.HashDeviceID, TransferTokenObject.RequestCode.ToString(), TokenEntry.Text.Trim(), CardSourcemodel.CurrentCard.CardNumber.Replace("-",""), reason))
                        {
                            MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                Galridex_CardActiveDeactiveReciption re = new Galridex_CardActiveDeactiveReciption(CardSourcemodel);
                                // The receipt page is inserted beneath this page, then this page
                                // is popped. Back navigation from the receipt therefore skips the
                                // token page.
                                Navigation.InsertPageBefore(re, this);
                                await Navigation.PopAsync(true);
                            });
                            
                        }
                        else
                        {
                            // A false result from the service gets a generic system error message
                            // rather than the wrong-code message.
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                LA_Error.IsVisible = true;
                                LA_Error.Text = "خطای سیستمی";
                                Btn_SubmitIndicator.IsVisible = false;
                                Btn_SubmitIndicator.IsBusy = false;
                                Btn_Submit.IsEnabled = true;
                                Btn_SubmitLabel.IsVisible = true;
                            });
                           
                        }

                    }
                    else
                    {
                        // A token mismatch never contacts the service.
                        MainThread.BeginInvokeOnMainThread(() =>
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
                // The alert is awaited, so the button and indicator are restored only after the
                // user dismisses it.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    LogoutTimer.Stop();
                    LogoutTimer.Start();
                    await this.DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    Btn_SubmitIndicator.IsVisible = false;
                    Btn_SubmitIndicator.IsBusy = false;
                    Btn_Submit.IsEnabled = true;
                    Btn_SubmitLabel.IsVisible = true;
                });
            }
        }
    }
}
