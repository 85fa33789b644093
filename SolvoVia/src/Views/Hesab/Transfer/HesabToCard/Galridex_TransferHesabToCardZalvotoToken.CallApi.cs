// Left out of the build: the first-written submit of Galridex_TransferHesabToCardZalvotoToken, which calls
// CallApi_TransferHesabToHesabAsync and opens Galridex_TransferHesabToCardResult2 (both found nowhere); the
// built submit runs Checkt (Galridex_TransferHesabToCardZalvotoToken.Submit.cs, ZalvotoNovinCard_CardTransferFromHesab).
using SolvoVia.Events;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using FormsControls.Base;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SolvoVia.Views.Controls;
using SolvoVia.Classes;
using SolvoVia.Services;
using SolvoVia.Classes.Cart;
using SolvoVia.Classes.Tranfer;
using SolvoVia.Views.Transaction.Transfer.Reciption;
using SolvoVia.Views.Controls.Popup;
using SolvoVia.Enums;
using SolvoVia.Classes.Tranfer.Batch;

namespace SolvoVia.Views.Hesab.Transfer.HesabToCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferHesabToCardZalvotoToken : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Submits the hesab-to-card transfer with the token the user typed. It builds a
        /// GalridexWBS client and sends the source account, destination sheba, card number, amount,
        /// remaining daily limits, description and both tokens; a zero ResultCode opens the result
        /// page with the returned balance, reference number and stream ID. The network call runs on
        /// a new thread, and every UI change is sent back through
        /// MainThread.BeginInvokeOnMainThread. A non-zero result or any exception shows an alert
        /// and restores the submit button.
        /// </summary>
        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            // The session timer is stopped for the whole call and is not restarted on any path in
            // this handler.
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            System.Threading.Thread CallThread = new System.Threading.Thread(async () =>
            {
                try
                {
                    GalridexWBS WBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);

                    // The limits passed are what is left of today's allowance: with a daily count
                    // of 10 and 3 transfers done, the byte argument is 7; the amount argument is
                    // the daily maximum minus the TotalAmount already sent. TokenEntry.Text is
                    // trimmed before sending.
                    var result = await WBS.CallApi_TransferHesabToHesabAsync(HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture), (short)HesabSourcemodel.CurrentHesab.HesabType, _ShebaDestination, Price,
                        (byte)(HesabSourcemodel.CurrentHesab.MaxmumTransferDailyCount - HesabSourcemodel.TransactionViewModel.TransferWagePerDay.TransactionCount),
                        (HesabSourcemodel.CurrentHesab.MaxmumTransferDailyPrice - HesabSourcemodel.TransactionViewModel.TransferWagePerDay.TotalAmount),
                        Settings.HashDeviceID, "0011223344556677", _CardNumber, "0000000000000000", Settings.Username + ";" + Settings.Password, Description, TokenEntry.Text.Trim(), TransferTokenObject.Token);
                    if (result.responseParam.ResultCode == 0)
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            // Price and Karmozd are formatted with en-US n0, so 1500000 becomes
                            // 1,500,000.
                            var Resultpage = new Galridex_TransferHesabToCardResult2(englishUSCulture, result.responseParam.SourceBalance, result.responseParam.TransRefNo, TransferTokenObject.OraganName,
                               Lbl_DestinationName.Text, Lbl_BankName.Text, HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture), _CardNumber, Price.ToString("n0", englishUSCulture), Karmozd.ToString("n0", englishUSCulture), Description, result.responseParam.StreamID);

                            await Navigation.PushAsync(Resultpage);
                        });
                    }
                    else
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert("خطا", result.responseParam.ResultDescription, "بستن");
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                        });
                        // TokenTimer restarts from this worker thread right after the alert is
                        // queued, not after the user closes it.
                        TokenTimer.Stop();
                        TokenTimer.Start();
                    }
                }
                catch
                {
                    // Any exception, from building the client to reading result.responseParam,
                    // lands here; TokenTimer is left as it is on this path.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("خطا", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });

                }
            });
            CallThread.Start();
        }
    }
}
