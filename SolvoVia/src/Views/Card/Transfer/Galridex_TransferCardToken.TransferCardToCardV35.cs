// Left out of the build: the first-written submit of Galridex_TransferCardToken through Config.DecriptPin,
// TransferCardToCardV35Async, GalridexAlert, Receipt and Galridex_TransferCardReport (found nowhere). The built
// submit runs SubmitTransfer (Galridex_TransferCardToken.Submit.cs, Galridex_Sadad_CardTransfer) on its thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using System.Globalization;
using SolvoVia.Events;
using SolvoVia.Helper;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using SolvoVia.Controls;
using Xamarin.Essentials;

namespace SolvoVia.Views.Card.Transfer
{
    public partial class Galridex_TransferCardToken : AnimationPage
    {
        /// <summary>
        /// The controls are set busy on the UI thread, then the transfer runs on a worker thread.
        /// Success opens an alert whose confirm callback builds a receipt and opens the report
        /// page. Error codes 4807 and 4808 are shown inline, and any other error opens an alert
        /// that returns to the root. A thrown exception shows a generic alert.
        /// </summary>
        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            // The async lambda runs as async void, so after the first await it no longer runs on
            // this thread. UI work below is marshalled to the main thread.
            System.Threading.Thread thr = new System.Threading.Thread(async () =>
            {
                try
                {
                    string pin1;
                    // DecriptPin writes the clear PIN from the stored CardPin into pin1, and only
                    // its first four characters are sent. A pin1 shorter than four characters
                    // makes Substring throw, which lands in the catch below.
                    Config.DecriptPin(CardSourcemodel.CurrentCard.CardPin, out pin1);
                    GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    // The hyphens are removed from the national code and the destination card
                    // before sending, and the price goes as a string. The token is taken straight
                    // from TokenEntry.Text. The trailing 0, true and null are passed as fixed
                    // values.
                    var result = await galridexWBS.TransferCardToCardV35Async(CardSourcemodel.CurrentCard.CardNumber, Cardinfo.FundTransName, pin1.Substring(0, 4), Cardinfo.SourceInfo, Cardinfo.SourceLocation, Cardinfo.AppVersion, Cardinfo.TptInfo, DestinationName, Settings.NationalCode.Replace("-", ""), CardDestination.Replace("-", ""), Price.ToString(), Description, Settings.HashDeviceID, TokenEntry.Text,0, Settings.Password, true, null);
                    // Success is read from result.WbsResponse.Successfull. On success,
                    // TokenParameter is shown as the tracking number in the alert text.
                    if (result.WbsResponse.Successfull)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            // The first callback handles the alert's confirmation and the second
                            // ignores the other choice.
                            GalridexAlert galridexAlert = new GalridexAlert(true, "پیام سامانه", "انصراف", "تایید", "تراکنش شما باموفقیت به شماره پیگیری " + result.WbsResponse.TokenParameter + " انجام شد", (p) =>
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    try
                                    {
                                        // Any exception while building the receipt or pushing the
                                        // report is swallowed by the empty catch, so a failure
                                        // here simply leaves the user on this page.
                                        Receipt receipt = new Receipt();
                                        receipt.Destination = result.DestinitionNumber;
                                        receipt.DestinitionName = result.DestinitionName;
                                        receipt.TransferPrice = "(" + result.WbsResponse.TokenParameter + ")";
                                        receipt.TransferDescription = Description;
                                        // TokenParameter has its spaces removed, is parsed as
                                        // Int64 and is divided by 10 with integer division, then
                                        // written in Persian words followed by "تومان". For
                                        // example, "1 250 000" becomes 1250000, then 125000, which
                                        // is then spelled out. A non-numeric value throws and
                                        // lands in the empty catch.
                                        receipt.TransferDescriptionFa = DNTPersianUtils.Core.HumanReadableInteger.NumberToText(Convert.ToInt64(result.WbsResponse.TokenParameter.Replace(" ", "")) / 10, DNTPersianUtils.Core.Language.Persian) + " تومان ";
                                        receipt.TransferDestinitionBank = result.DestinitionBank;
                                        receipt.PersianDateTime = result.WbsResponse.PersianTime;
                                        receipt.ResultRRN = result.RRN;
                                        receipt.STAN = result.STAN;
                                        receipt.Kind = "واریز وجه بین بانکهای عضو شتاب";
                                        await Navigation.PushAsync(new Galridex_TransferCardReport(Config.AppMessage));
                                    }
                                    catch
                                    {

                                    }
                                });
                            }, (p) => { }, true);
                            galridexAlert.Show();
                        });
                    }
                    else
                    {
                        // Error codes 4807 and 4808 are shown under the form and the page stays
                        // open, so the user can correct the entry and submit again. Any other code
                        // opens an alert whose confirm callback pops to the root.
                        if (result.WbsResponse.ErrorCode == 4808 || result.WbsResponse.ErrorCode == 4807)
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                LA_Error.Text = result.WbsResponse.ErrorDescription;
                                LA_Error.IsVisible = true;
                            });
                        }
                        else
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                GalridexAlert galridexAlert = new GalridexAlert(true, "پیام سامانه", "انصراف", "تایید", result.WbsResponse.ErrorDescription, (p) =>
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Navigation.PopToRootAsync();
                                    });
                                }, (p) => { }, true);
                                galridexAlert.Show();
                            });
                        }
                    }
                    // Queued after the success or error callbacks above, this re-enables the
                    // button on both outcomes of a completed call.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                    // The timer is restarted only on the non-throwing path; the catch restarts it
                    // separately.
                    LogoutTimer.Start();
                }
                catch
                {
                    // Stopping and then starting the timer restarts its count in the catch path.
                    LogoutTimer.Stop();
                    LogoutTimer.Start();
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // Exceptions from the PIN step, the service call or the result handling
                        // all end here, behind one generic connection message, with an alert that
                        // pops to the root.
                        GalridexAlert galridexAlert = new GalridexAlert(true, "پیام سامانه", "انصراف", "تایید", "مشکلی در ارتباط با سامانه به وجود آمده لطفا مجددا تلاش نمایید", (p) =>
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Navigation.PopToRootAsync();
                            });
                        }, (p) => { }, true);
                        galridexAlert.Show();
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                    return;
                }
            });
            // The handler does not wait for the thread; all outcomes arrive through the
            // main-thread callbacks.
            thr.Start();
        }
    }
}
