/*
 * Two button handlers let the user share a bill payment receipt: one as an image fetched from the
 * web service, the other as text built on the device. Both fill a MobileTransferReception from the
 * page's source account, bill id and name, price, date and reference, plus the stored customer
 * name. When the receipt is ready, each handler restores its button's indicator, enabled state and
 * labels on the main thread and then opens the share sheet. On failure it shows an alert before
 * restoring the same controls.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using SolvoVia.Helper;
using Xamarin.Forms;
using DNTPersianUtils.Core;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;

namespace SolvoVia.Views.archive
{
    public partial class Galridex_Archive_BillReciption : FormsControls.Base.AnimationPage
    {
        private async void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            // The web call and the file write run on a thread-pool thread, so every UI change
            // below is posted through MainThread.
            await Task.Run(() =>
            {
            try
            {
                GalridexWBS wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                MobileTransferReception transfer = new MobileTransferReception();
                transfer.From = SourceId.Trim();
                // The service receives the trimmed bill id with a "#0" suffix, while the text
                // receipt shows the bare _BillID.
                transfer.To = _BillID.Trim() + "#0";
                transfer.ToName = _BillName;
                // No format string is given, so there is no grouping, and the US culture keeps the
                // device locale from changing the digits or decimal separator.
                transfer.Money = Price.ToString(englishUSCulture);
                transfer.PDate = Date.Trim();
                transfer.TransferRefrence = RefID.Trim();
                transfer.TransferDatetime = Date;
                transfer.karmozd = "0";
                transfer.Description = "";
                transfer.CustomerFullName = Settings.CustomerName;
                // If the service returns any stream type other than MemoryStream, the cast throws
                // InvalidCastException, and the catch below handles it.
                MemoryStream ms = (MemoryStream)wbs.Report_BillPayment(Settings.Username, Settings.Password, Settings.HashDeviceID, transfer);
                // A new GUID name in the cache folder gives each tap its own file, so a file the
                // share sheet is still reading is never overwritten.
                var fileName = Path.Combine(FileSystem.CacheDirectory, $"{ Guid.NewGuid()}.jpg");
                using (FileStream fs = new FileStream(fileName, FileMode.Create))
                {
                    ms.CopyTo(fs);
                }
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Btn_GetpicIndicator.IsVisible = false;
                    Btn_GetpicIndicator.IsBusy = false;
                    Btn_Getpic.IsEnabled = true;
                    Btn_Getpic_LB1.IsVisible = true;
                    Btn_Getpic_LB2.IsVisible = true;
                });
                // This is posted after the UI reset, so the controls are restored before the share
                // sheet opens, and the page Title becomes the share title.
                MainThread.BeginInvokeOnMainThread(async () => { await Share.RequestAsync(new ShareFileRequest { Title = Title, File = new ShareFile(fileName) }); });
            }
            catch
            {
                // Catches every failure, including the network call, the cast and file errors.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // The alert is awaited, so the controls come back only after the user closes
                    // it.
                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    Btn_GetpicIndicator.IsVisible = false;
                    Btn_GetpicIndicator.IsBusy = false;
                    Btn_Getpic.IsEnabled = true;
                    Btn_Getpic_LB1.IsVisible = true;
                    Btn_Getpic_LB2.IsVisible = true;
                });
            }
            });
        }
        /// <summary>
        /// There is no network call here, so this runs on the calling thread without Task.Run.
        /// </summary>
        private async void Btn_GetText_Clicked(object sender, EventArgs e)
        {
            try
            {
                MobileTransferReception transfer = new MobileTransferReception();
                transfer.From = SourceId;
                transfer.To = _BillID;
                transfer.ToName = _BillName;
                // "n0" groups thousands and drops decimals, so 1250000 becomes "1,250,000"
                // followed by the rial label.
                transfer.Money = Price.ToString("n0", englishUSCulture) + " ریال ";
                transfer.PDate = Date;
                transfer.TransferRefrence = RefID;
                transfer.TransferDatetime = Date;
                transfer.karmozd = Karmozd.ToString();
                transfer.CustomerFullName = Settings.CustomerName;
                // The text starts with the company name, and each labelled field after it ends
                // with a newline.
                string Reception = Config.CompanyName + "\n";
                Reception += "نام واریز کننده: " + transfer.CustomerFullName + "\n";
                Reception += "حساب مبدا: " + transfer.From + "\n"; ;
                Reception += "شناسه قبض: " + _BillID + "\n";
                Reception += "نوع قبض: " + _BillName + "\n";
                Reception += "مبلغ: " + transfer.Money + "\n";
                Reception += "تاریخ انتقال: " + transfer.TransferDatetime + "\n";
                Reception += "کد رهگیری: " + transfer.TransferRefrence + "\n";
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Btn_GetTextIndicator.IsVisible = false;
                    Btn_GetTextIndicator.IsBusy = false;
                    Btn_GetText.IsEnabled = true;
                    Btn_GetText_LB1.IsVisible = true;
                    Btn_GetText_LB2.IsVisible = true;
                });
                // This is posted after the control reset, the same order the image handler uses.
                MainThread.BeginInvokeOnMainThread(async () => { await Share.RequestAsync(new ShareTextRequest { Title = "رسید انتقال وجه", Text = Reception }); });
            }
            catch
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    Btn_GetTextIndicator.IsVisible = false;
                    Btn_GetTextIndicator.IsBusy = false;
                    Btn_GetText.IsEnabled = true;
                    Btn_GetText_LB1.IsVisible = true;
                    Btn_GetText_LB2.IsVisible = true;
                });
            }
        }
    }
}
