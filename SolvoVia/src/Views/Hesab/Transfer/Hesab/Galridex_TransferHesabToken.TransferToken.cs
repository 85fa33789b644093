// Left out of the build: the first-written submit of Galridex_TransferHesabToken, which calls
// wbs.TransferToken and opens Galridex_TransferHesabResult (both found nowhere); the built submit runs
// Btn_Submit_ClickedAsync (Galridex_TransferHesabToken.Submit.cs, Account_Financial_Deposit_Document).
using SolvoVia.Events;
using SolvoVia.Helper;
using SolvoVia.Models;
using SolvoVia.ViewModels;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DNTPersianUtils.Core;
using System.Timers;
using Syncfusion.XForms.PopupLayout;
using SolvoVia.DataBase;
using SolvoVia.MethodHelper;

namespace SolvoVia.Views.Hesab.Transfer.Hesab
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferHesabToken : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Stops the logout timer and shows the busy state. It then sends the entered token and a
        /// one-item transfer to wbs.TransferToken on a new thread, and opens the result page only
        /// when the returned Status equals Status.Successful.
        /// </summary>
        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            var delForStart = new Thread(async () =>
            {

                try
                {
                    var wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    // These lists are parallel: index 0 of each one describes the single transfer
                    // being sent.
                    List<string> ProStepIDList = new List<string>();
                    List<string> DestinationNumberList = new List<string>();
                    List<long> AmountList = new List<long>();
                    List<string> DescriptionList = new List<string>();
                    List<string> SourceNumberList = new List<string>();
                    // The process-step id is the Message of the token object that was passed to
                    // this page.
                    ProStepIDList.Add(TransferTokenObject.Message);
                    AmountList.Add((long)Price);
                    DestinationNumberList.Add(HesabDestination.ToString(englishUSCulture));
                    DescriptionList.Add(Description);
                    // The source model is cast to HesabSourceViewModel to read the current
                    // account's hesabID, formatted with en-US.
                    SourceNumberList.Add(((HesabSourceViewModel)HesabSourcemodel).CurrentHesab.hesabID.ToString(englishUSCulture));
                    // Sends the code typed in TokenEntry with a fresh Guid for each submit, the
                    // FundTransfer service, the mobile channel and participant, and the device's
                    // IP, MAC and disk serial from Settings.
                    var WBSResult = wbs.TransferToken(Settings.Username, Settings.Password, Settings.HashDeviceID, "", SourceNumberList, TokenEntry.Text, Guid.NewGuid(), ProStepIDList, A_Services.FundTransfer, AmountList, (short)ChannelType.Mobile, DestinationNumberList, ParticipantID.Mobile, DescriptionList, Settings.LocalIP, Settings.MacAddress, Settings.DiskSerial, false);
                    if (WBSResult.Status == (int)Status.Successful)
                    {
                        // The result page receives the amount, FollowUpNo and
                        // TransDatetime.ToString() from the server result.
                        await Navigation.PushModalAsync(new Galridex_TransferHesabResult(AmountList[0], WBSResult.FollowUpNo, WBSResult.TransDatetime.ToString()));
                    }
                    else
                    {
                        // The server's own Message is shown first. After that the button controls
                        // are restored on the main thread.
                        await DisplayAlert("خطا", WBSResult.Message, "بستن");
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                        });
                    }
                }
                catch (Exception ex)
                {
                    // Any exception raised while building the request or calling the service shows
                    // the generic system-error alert.
                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

                }



            });
            delForStart.Start();
        }
    }
}
