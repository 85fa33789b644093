/*
 * Shares a transfer receipt from this page in one of two ways: as an image fetched from the web
 * service, or as text built on the device. Each button handler shows its busy indicator, disables
 * its button, and hides its labels before starting work on a background task. The handler then
 * marshals the share request and the button reset back to the main thread. Any exception in the
 * background work is caught and ends in an error alert, after which the button is restored.
 */
using Syncfusion.SfGauge.XForms;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
using Syncfusion.ListView.XForms;
using RestSharp;
using Xamarin.Essentials;
using System;
using FormsControls.Base;
using System.IO;
using Newtonsoft.Json;
using Plugin.DeviceInfo;

namespace SolvoVia.Views.archive
{
    public partial class Galridex_Archive_ShabaReciption : AnimationPage
    {
        #region event handler
        /// <summary>
        /// Puts the image button back in its idle state; scheduled on the main thread because the
        /// work that precedes it runs off the UI thread.
        /// </summary>
        private void ResetGetpicButton()
        {
            Btn_GetpicIndicator.IsVisible = false;
            Btn_GetpicIndicator.IsBusy = false;
            Btn_Getpic.IsEnabled = true;
            Btn_Getpic_LB1.IsVisible = true;
            Btn_Getpic_LB2.IsVisible = true;
        }
        /// <summary>
        /// The button stays disabled while the alert is open, because the reset only runs after the
        /// user dismisses it.
        /// </summary>
        private async void ShowGetpicError()
        {
            await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", @"بستن");
            Btn_GetpicIndicator.IsVisible = false;
            Btn_GetpicIndicator.IsBusy = false;
            Btn_Getpic.IsEnabled = true;
            Btn_Getpic_LB1.IsVisible = true;
            Btn_Getpic_LB2.IsVisible = true;
        }
        private void ResetGetTextButton()
        {
            Btn_GetTextIndicator.IsVisible = false;
            Btn_GetTextIndicator.IsBusy = false;
            Btn_GetText.IsEnabled = true;
            Btn_GetText_LB1.IsVisible = true;
            Btn_GetText_LB2.IsVisible = true;
        }
        /// <summary>
        /// Mirrors ShowGetpicError for the text button, restoring it only after the alert is
        /// closed.
        /// </summary>
        private async void ShowGetTextError()
        {
            await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", @"بستن");
            Btn_GetTextIndicator.IsVisible = false;
            Btn_GetTextIndicator.IsBusy = false;
            Btn_GetText.IsEnabled = true;
            Btn_GetText_LB1.IsVisible = true;
            Btn_GetText_LB2.IsVisible = true;
        }
        #endregion
        #region event handler
        /// <summary>
        /// Disabling the button before the awaited background task prevents a second tap from
        /// starting an overlapping request.
        /// </summary>
        private async void Btn_Getpic_ClickedAsync(object sender, EventArgs e)
        {

            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;
            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;

            await Task.Run(async () =>
            {
                try
                {
                    GalridexWBS WBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    MobileTransferReception MobileTransfer = new MobileTransferReception();
                    MobileTransfer.From = SourceId;
                    MobileTransfer.To = CardDestination;
                    // The image receipt has no separate bank line, so the bank name is appended to
                    // the recipient name with a space.
                    MobileTransfer.ToName = DestinationName + " " + BankName;
                    // Formatted with the page's US-English culture and no grouping, so 1500000
                    // becomes "1500000" regardless of device locale.
                    MobileTransfer.Money = Price.ToString(englishUSCulture);
                    MobileTransfer.PDate = Date;
                    MobileTransfer.TransferRefrence = RefID;
                    MobileTransfer.TransferDatetime = Date;
                    MobileTransfer.karmozd = Karmozd.ToString();
                    MobileTransfer.Description = Description;
                    MobileTransfer.CustomerFullName = Helper.Settings.CustomerName;
                    // Credentials and the hashed device id come from saved settings; a failure
                    // here falls through to the catch below.
                    Stream myStream = WBS.Report_Shaba_Transfer(Helper.Settings.Username, Helper.Settings.Password, Helper.Settings.HashDeviceID, MobileTransfer);
                    string fileName;
                    Guid guid = Guid.NewGuid();
                    // A new GUID per request gives each downloaded receipt its own cache file, so
                    // repeated shares never overwrite a file still being shared.
                    fileName = Path.Combine(FileSystem.CacheDirectory, $"{guid}.jpg");
                    // The using block disposes the file stream before the share starts, so the
                    // share never sees a partly written file.
                    using (FileStream filestream = new FileStream(fileName, FileMode.Create))
                    {
                        myStream.CopyTo(filestream);
                    }
                    // Both calls are queued on the main thread in this order, so the button is
                    // reset before the share sheet is requested.
                    MainThread.BeginInvokeOnMainThread(ResetGetpicButton);
                    MainThread.BeginInvokeOnMainThread(async () => await Share.RequestAsync(new ShareFileRequest
                    {
                        Title = Title,
                        File = new ShareFile(fileName)
                    }));
                }
                catch
                {
                    // Every exception type is caught and reported the same way, whether it comes
                    // from the web call or the file write.
                    MainThread.BeginInvokeOnMainThread(ShowGetpicError);
                }
            });
        }

        private async void Btn_GetText_ClickedAsync(object sender, EventArgs e)
        {

            Btn_GetTextIndicator.IsVisible = true;
            Btn_GetTextIndicator.IsBusy = true;
            Btn_GetText.IsEnabled = false;
            Btn_GetText_LB1.IsVisible = false;
            Btn_GetText_LB2.IsVisible = false;

            await Task.Run(async () =>
            {
                try
                {
                    // Unlike the image path, this receipt is composed entirely on the device
                    // without a web call; the bank name gets its own line below.
                    MobileTransferReception MobileTransfer = new MobileTransferReception();
                    MobileTransfer.From = SourceId;
                    MobileTransfer.To = CardDestination;
                    MobileTransfer.ToName = DestinationName;
                    // The "n0" format adds thousands separators without decimals before the
                    // currency suffix, so 1500000 becomes "1,500,000".
                    MobileTransfer.Money = Price.ToString("n0", englishUSCulture) + " ریال ";
                    MobileTransfer.PDate = Date;
                    MobileTransfer.TransferRefrence = RefID;
                    MobileTransfer.TransferDatetime = Date;
                    MobileTransfer.karmozd = Karmozd.ToString();
                    MobileTransfer.Description = Description;
                    MobileTransfer.CustomerFullName = Helper.Settings.CustomerName;
                    // Builds one labelled line per field, each ending in a newline, with the
                    // configured company name as the heading.
                    string Reception = "";
                    Reception += Config.CompanyName + "\n";
                    Reception += "نام واریز کننده: " + MobileTransfer.CustomerFullName + "\n";
                    Reception += "حساب مبدا: " + MobileTransfer.From + "\n";
                    Reception += "شبا مقصد: " + MobileTransfer.To + "\n";
                    Reception += "نام گیرنده: " + MobileTransfer.ToName + "\n";
                    Reception += "نام بانک: " + BankName + "\n";
                    Reception += "مبلغ: " + MobileTransfer.Money + "\n";
                    Reception += "کارمزد: " + MobileTransfer.karmozd + "\n";
                    Reception += "تاریخ انتقال: " + MobileTransfer.TransferDatetime + "\n";
                    Reception += "کد رهگیری: " + MobileTransfer.TransferRefrence + "\n";
                    Reception += "توضیحات: " + MobileTransfer.Description + "\n";
                    MainThread.BeginInvokeOnMainThread(ResetGetTextButton);
                    // Shares the composed text through the platform share sheet under a fixed
                    // title instead of the page title.
                    MainThread.BeginInvokeOnMainThread(async () => await Share.RequestAsync(new ShareTextRequest
                    {
                        Title = "رسید انتقال وجه",
                        Text = Reception
                    }));
                }
                catch
                {
                    MainThread.BeginInvokeOnMainThread(ShowGetTextError);
                }
            });
        }
        #endregion
    }
}
