/*
 * Produces a transfer receipt for a Sheba transfer and hands it to the platform share sheet,
 * either as text or as an image. Both paths fill a MobileTransferReception from the page's
 * transfer values (Price, Karmozd, Date, RefID, Description and the destination fields). The text
 * path composes the receipt locally, while the image path sends the object to the GalridexWBS
 * service and saves the returned image in the cache directory. Each path restores only its own
 * button's indicator and labels on the main thread before sharing. Any exception routes to a
 * matching error method that shows an alert and then restores the same controls.
 */
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using RestSharp;
using System;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Sheba.Transfer
{
    public partial class Galridex_TransferShebaReciption : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Being async void, this cannot be awaited by its caller, so failures are handled only by
        /// its own catch block.
        /// </summary>
        private async void BackgroundWork2()
        {
            try
            {

       
            // Here the object only gathers formatted values for the text below and is not sent
            // anywhere.
            MobileTransferReception mobileTransferReception = new MobileTransferReception();
            mobileTransferReception.From = HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture);
            mobileTransferReception.To = ShabaDestination;
            mobileTransferReception.ToName = this.DestinationName;
            // The "n0" format adds group separators and no decimals, so a price of 1500000 becomes
            // "1,500,000" before the currency suffix is appended; englishUSCulture is used instead
            // of the device culture.
            mobileTransferReception.Money = Price.ToString("n0", englishUSCulture)+" ریال ";
            mobileTransferReception.PDate = Date;
            mobileTransferReception.TransferRefrence = RefID;
            mobileTransferReception.TransferDatetime = Date;
            mobileTransferReception.karmozd = Karmozd.ToString(englishUSCulture);
            mobileTransferReception.Description = Description;
            mobileTransferReception.CustomerFullName = Settings.CustomerName;
            // Each receipt line ends in "\n", with the company name on the first line; the bank
            // name is read directly from the page.
            var Reception = Config.CompanyName + "\n";
            Reception += "نام واریز کننده: " + mobileTransferReception.CustomerFullName + "\n";
            Reception += "حساب مبدا: " + mobileTransferReception.From + "\n";
            Reception += "شبا مقصد: " + mobileTransferReception.To + "\n";
            Reception += "نام گیرنده: " + mobileTransferReception.ToName + "\n";
            Reception += "نام بانک: " + this.BankName + "\n";
            Reception += "مبلغ: " + mobileTransferReception.Money + "\n";
            Reception += "کارمزد: " + mobileTransferReception.karmozd + "\n";
            Reception += "تاریخ انتقال: " + mobileTransferReception.TransferDatetime + "\n";
            Reception += "کد رهگیری: " + mobileTransferReception.TransferRefrence + "\n";
            Reception += "توضیحات: " + mobileTransferReception.Description + "\n";

                // Controls must be changed on the main thread; the button is re-enabled before the
                // share sheet opens.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    Btn_GetTextIndicator.IsVisible = false;
                    Btn_GetTextIndicator.IsBusy = false;
                    Btn_GetText.IsEnabled = true;
                    Btn_GetText_LB1.IsVisible = true;
                    Btn_GetText_LB2.IsVisible = true;

                    await Share.RequestAsync(new ShareTextRequest
                    {
                        Text = Reception,
                        Title = "رسید انتقال وجه"
                    });
                });

            }


            catch
            {
                // A failure while building the receipt shows the text-path alert on the main
                // thread.
                MainThread.BeginInvokeOnMainThread(ShowReceiptTextError);

            }
        }

        /// <summary>
        /// The alert is awaited, so the image button's indicator and labels come back only after it
        /// is dismissed, matching the success path.
        /// </summary>
        private async void ShowReceiptImageError()
        {
            await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            Btn_GetpicIndicator.IsVisible = false;
            Btn_GetpicIndicator.IsBusy = false;
            Btn_Getpic.IsEnabled = true;
            Btn_Getpic_LB1.IsVisible = true;
            Btn_Getpic_LB2.IsVisible = true;
        }
        /// <summary>
        /// This is the text-path counterpart, resetting the GetText controls instead of the Getpic
        /// ones.
        /// </summary>
        private async void ShowReceiptTextError()
        {
            await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            Btn_GetTextIndicator.IsVisible = false;
            Btn_GetTextIndicator.IsBusy = false;
            Btn_GetText.IsEnabled = true;
            Btn_GetText_LB1.IsVisible = true;
            Btn_GetText_LB2.IsVisible = true;
        }
        private async void BackgroundWork()
        {
            try
            {
                // The service client is built from the credentials and endpoint held in Config.
                GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
               

                MobileTransferReception mobileTransferReception = new MobileTransferReception();
                mobileTransferReception.From = HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture);
                mobileTransferReception.To = ShabaDestination;
                // The service receives the destination name and bank name joined by a hyphen, as
                // "name-bank".
                mobileTransferReception.ToName = this.DestinationName + "-" + this.BankName;
                // Unlike the text receipt, the amount is sent as a plain number with no separators
                // or suffix.
                mobileTransferReception.Money = Price.ToString(englishUSCulture);
                mobileTransferReception.PDate = Date;
                mobileTransferReception.TransferRefrence = RefID;
                mobileTransferReception.TransferDatetime = Date;
                mobileTransferReception.karmozd = Karmozd.ToString(englishUSCulture);
                mobileTransferReception.Description = Description;
                mobileTransferReception.CustomerFullName = Settings.CustomerName;
                // The cast throws if the service returns another stream type, and that exception
                // lands in the catch below.
                var pic = (MemoryStream)galridexWBS.Report_Shaba_Transfer(Settings.Username, Settings.Password, Settings.HashDeviceID, mobileTransferReception);
                // A fresh Guid gives every share its own cache file name, so a repeated request
                // does not overwrite an earlier image.
                Guid id = Guid.NewGuid();
                var fileName = Path.Combine(FileSystem.CacheDirectory, string.Format("{0}.jpg", id));
                // The using block closes the file before the share request reads it.
                using (FileStream stream = new FileStream(fileName, FileMode.Create))
                {
                    pic.CopyTo(stream);
                }


                MainThread.BeginInvokeOnMainThread(async () =>
                {


                    Btn_GetpicIndicator.IsVisible = false;
                    Btn_GetpicIndicator.IsBusy = false;
                    Btn_Getpic.IsEnabled = true;
                    Btn_Getpic_LB1.IsVisible = true;
                    Btn_Getpic_LB2.IsVisible = true;

                    // The page's own Title property is used as the share sheet title.
                    await Share.RequestAsync(new ShareFileRequest
                    {
                        Title = Title,
                        File = new ShareFile(fileName)
                    });
                });

            }


            catch
            {
                // Any failure in the call, cast or file write shows the image-path alert.
                MainThread.BeginInvokeOnMainThread(ShowReceiptImageError);

            }


        }
    }
}
