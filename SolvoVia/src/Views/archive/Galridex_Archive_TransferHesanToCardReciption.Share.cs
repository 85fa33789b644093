/*
 * Builds a receipt for an account-to-card transfer and opens the platform share sheet with it,
 * either as plain text or as an image file returned by a web service. Both share paths fill a
 * MobileTransferReception from the page's transfer fields and build their content. They then queue
 * two steps on the main thread: resetting that button's busy state, then opening the share sheet.
 * If building the content throws, the matching error routine shows an alert and restores the same
 * controls. Each reset also restarts LogoutTimer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SolvoVia.Helper;
using FormsControls.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.archive
{
    public partial class Galridex_Archive_TransferHesanToCardReciption : AnimationPage
    {
        /// <summary>
        /// Hides and stops the text button's indicator, re-enables the button, shows its two labels
        /// and restarts LogoutTimer. It touches controls, so callers queue it on the main thread.
        /// </summary>
        private void ResetGetTextButton()
        {
            Btn_GetTextIndicator.IsVisible = false; Btn_GetTextIndicator.IsBusy = false;
            Btn_GetText.IsEnabled = true;
            LogoutTimer.Start();
            Btn_GetText_LB1.IsVisible = true; Btn_GetText_LB2.IsVisible = true;
        }
        /// <summary>
        /// Shows a fixed alert, and only after it is dismissed performs the same restore as
        /// ResetGetTextButton.
        /// </summary>
        private async void ShowGetTextError() { await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن"); Btn_GetTextIndicator.IsVisible = false; Btn_GetTextIndicator.IsBusy = false; Btn_GetText.IsEnabled = true; LogoutTimer.Start(); Btn_GetText_LB1.IsVisible = true; Btn_GetText_LB2.IsVisible = true; }
        /// <summary>
        /// Same restore as ResetGetTextButton, applied to the image button's controls.
        /// </summary>
        private void ResetGetpicButton()
        {
            Btn_GetpicIndicator.IsVisible = false; Btn_GetpicIndicator.IsBusy = false;
            Btn_Getpic.IsEnabled = true;
            LogoutTimer.Start();
            Btn_Getpic_LB1.IsVisible = true; Btn_Getpic_LB2.IsVisible = true;
        }

        /// <summary>
        /// Image-button counterpart of ShowGetTextError; the controls are restored only once the
        /// alert closes.
        /// </summary>
        private async void ShowGetpicError() 
        { 
            await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن"); 
            Btn_GetpicIndicator.IsVisible = false; 
            Btn_GetpicIndicator.IsBusy = false; 
            Btn_Getpic.IsEnabled = true; 
            LogoutTimer.Start();
            Btn_Getpic_LB1.IsVisible = true; 
            Btn_Getpic_LB2.IsVisible = true; 
        }



        [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA1801:Review unused parameters", Justification = "<Pending>")]
        private async void Btn_GetText_ClickAsync()
        {
            // This catch covers only building the receipt. Exceptions inside the queued share
            // lambda happen later and do not reach it.
            try
            {
                MobileTransferReception daryaft = new MobileTransferReception();

                daryaft.From = SourceId;
                daryaft.To = CardDestination;
                daryaft.ToName = DestinationName;
                // "n0" with englishUSCulture groups thousands and drops decimals, so 1500000
                // becomes "1,500,000", and a currency word is appended.
                daryaft.Money = Price.ToString("n0", englishUSCulture) + " ریال ";
                daryaft.PDate = Date;
                daryaft.TransferRefrence = RefID;
                daryaft.TransferDatetime = Date;
                daryaft.karmozd = Karmozd.ToString();
                daryaft.Description = Description;
                daryaft.CustomerFullName = Settings.CustomerName;


                // The receipt starts with the company name, then has one labelled line per field,
                // each ending in "\n". BankName is read from the page, since it is not stored in
                // daryaft here.
                String Reception = Config.CompanyName + "\n";
                Reception = Reception + "نام واریز کننده: " + daryaft.CustomerFullName + "\n";
                Reception = Reception + "حساب مبدا: " + daryaft.From + "\n";
                Reception = Reception + "کارت مقصد: " + daryaft.To + "\n";
                Reception = Reception + "نام گیرنده: " + daryaft.ToName + "\n";
                Reception = Reception + "نام بانک: " + BankName + "\n";
                Reception = Reception + "مبلغ: " + daryaft.Money + "\n";
                Reception = Reception + "کارمزد: " + daryaft.karmozd + "\n";
                Reception = Reception + "تاریخ انتقال: " + daryaft.TransferDatetime + "\n";
                Reception = Reception + "کد رهگیری: " + daryaft.TransferRefrence + "\n";
                Reception = Reception + "توضیحات: " + daryaft.Description + "\n";


                // Both calls are queued in order, so the button is restored before the share sheet
                // opens.
                MainThread.BeginInvokeOnMainThread(ResetGetTextButton);

                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await Share.RequestAsync(new ShareTextRequest
                    {
                        Text = Reception,
                        Title = "رسید انتقال وجه"
                    });
                });
            }
            catch
            {
                MainThread.BeginInvokeOnMainThread(ShowGetTextError);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA1801:Review unused parameters", Justification = "<Pending>")]
        private async void Btn_Getpic_ClickAsync()
        {
            try
            {
                GalridexWBS CallGalridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);

                MobileTransferReception daryaft = new MobileTransferReception();
                daryaft.From = SourceId;
                daryaft.To = CardDestination;
                // Unlike the text path, ToName carries the bank name and Money has no grouping, so
                // 1500000 stays "1500000".
                daryaft.ToName = DestinationName + " " + BankName;
                daryaft.Money = Price.ToString(englishUSCulture);
                daryaft.PDate = Date;
                daryaft.TransferRefrence = RefID;
                daryaft.TransferDatetime = Date;
                daryaft.karmozd = Karmozd.ToString();
                daryaft.Description = Description;
                daryaft.CustomerFullName = Settings.CustomerName;
                // The service gets the user's credentials and device hash with the receipt. Its
                // result is cast to MemoryStream, so any other stream type throws
                // InvalidCastException and reaches the catch.
                MemoryStream srrt = (MemoryStream)CallGalridexWBS.ZalvotoNovin_Report_Hesab_To_CardTransfer(Settings.Username, Settings.Password, Settings.HashDeviceID, daryaft);
                Guid name = new Guid();
                // A new GUID gives each image a unique name in the cache directory, so earlier
                // shared files are not overwritten.
                name = Guid.NewGuid();
                string fileName = Path.Combine(FileSystem.CacheDirectory, $"{name}.jpg");
                using (FileStream file = new FileStream(fileName, FileMode.Create))
                {
                    // CopyTo reads from the stream's current position to its end.
                    srrt.CopyTo(file);
                }
                MainThread.BeginInvokeOnMainThread(ResetGetpicButton);

                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // The share sheet's title is the page's own Title property.
                    await Share.RequestAsync(new ShareFileRequest
                    {
                        Title = Title,
                        File = new ShareFile(fileName)
                    });
                });
            }
            catch
            {
                // Any failure in the service call or the file write ends here, restoring the image
                // button after the alert.
                MainThread.BeginInvokeOnMainThread(ShowGetpicError);
            }

        }
    }
}
