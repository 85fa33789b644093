/*
 * Handles a tap on the deficiency-reporting action. A background thread asks the web service for a
 * transfer token for the current card, using the stored credentials and device hash. Control then
 * returns to the main thread, which either shows an inline error or opens the token page. If the
 * service call throws, the logout timer is restarted and an alert is shown instead. The busy
 * indicator and submit button are reset on each of these outcomes.
 */
using System;
using System.Threading;
using SolvoVia.Helper;
using FormsControls.Base;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Timer = System.Timers.Timer;

namespace SolvoVia.Views.Card.ActiveDeactive
{
    public partial class Galridex_CardActiveDeactive : AnimationPage
    {
        private async void OnDeficiencyReportingPageClickedAsync(object sender, EventArgs e)
        {
            // A separate thread keeps the blocking GetTransferToken call off the UI thread, so the
            // handler returns as soon as the thread starts.
            Thread TrdOfGetToken = new Thread(new ThreadStart(async () =>
            {
                try
                {

                    GalridexWBS ws = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);

                    // Hyphens are removed from the card number first, so "1234-5678" is sent as
                    // "12345678".
                    TransferToken transferToken = ws.GetTransferToken(Settings.Username, Settings.Password, Settings.HashDeviceID, CardSourcemodel.CurrentCard.CardNumber.Replace("-", ""), 0, 0, "", false, Guid.Empty, Guid.Parse("a7eef25f-29c1-459c-a6e3-d85ae96358bb"), "");
                    // A null or empty token means no usable token came back. Controls may only be
                    // changed on the main thread, hence the dispatch.
                    if (String.IsNullOrEmpty(transferToken.Token))
                    {
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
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
                    MainThread.BeginInvokeOnMainThread(async () =>
                 {
                     // The new page receives the card model, the chosen reason ID and the token
                     // just obtained.
                     Galridex_CardActiveDeactiveToken cardToken = new Galridex_CardActiveDeactiveToken(CardSourcemodel, CurrentReasonType.ID, transferToken);
                     try
                     {
                         Btn_SubmitIndicator.IsVisible = false;
                         Btn_SubmitIndicator.IsBusy = false;
                         Btn_Submit.IsEnabled = true;
                         Btn_SubmitLabel.IsVisible = true;
                         await Navigation.PushAsync(cardToken, true);
                     }
                     catch { }
                 });
                }
                catch
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        // Stopping and then starting the timer restarts the logout countdown from
                        // zero.
                        LogoutTimer.Stop();
                        LogoutTimer.Start();
                        await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                }
            }));
            TrdOfGetToken.Start();
        }
    }
}
