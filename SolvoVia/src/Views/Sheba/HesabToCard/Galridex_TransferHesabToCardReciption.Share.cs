/*
 * Builds a money-transfer receipt from this page's fields and hands it to the platform share
 * sheet, either as an image or as plain text. For the image, a MobileTransferReception is filled
 * and sent to the web service, and the returned stream is written to a uniquely named .jpg in the
 * cache directory. For the text, the same fields are joined into a multi-line string on the
 * device. Each path restores its own button's indicator, enable state and labels on the main
 * thread, both on success and after any exception.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Sheba.HesabToCard
{
    public partial class Galridex_TransferHesabToCardReciption : FormsControls.Base.AnimationPage
    {
        #region "GetPic Button Method"
        /// <summary>
        /// async void cannot be awaited by its caller, so every failure is caught here. The web
        /// service call and the file write run on the calling thread, and only the UI work is
        /// marshalled to the main thread.
        /// </summary>
        async void GenerateReceptionPictureMethod()
        {
            try
            {
                GalridexWBS wbs_Galridex = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                MobileTransferReception t = new MobileTransferReception();
                // Numeric fields are formatted with englishUSCulture so the digits in the request
                // do not depend on the device culture.
                t.From = HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture);
                t.To = ShabaDestination;
                // In the image request the bank name is joined to the recipient name with a
                // hyphen, giving "Name-Bank".
                t.ToName = DestinationName + "-" + BankName;
                t.Money = Price.ToString(englishUSCulture);
                // The single Date value fills both PDate and TransferDatetime.
                t.PDate = Date;
                t.TransferRefrence = RefID;
                t.TransferDatetime = Date;
                t.karmozd = Karmozd.ToString(englishUSCulture);
                t.Description = Description;
                t.CustomerFullName = Helper.Settings.CustomerName;
                var values = wbs_Galridex.Report_CardTransfer(Helper.Settings.Username, Helper.Settings.Password, Helper.Settings.HashDeviceID, t);
                // The cast assumes the service returned a MemoryStream. Any other type throws, and
                // the catch below handles it.
                var d = (System.IO.MemoryStream)values;
                // A fresh GUID per call keeps repeated shares from overwriting one another's
                // files.
                Guid filejpg = Guid.NewGuid();
                string fileName = System.IO.Path.Combine(FileSystem.CacheDirectory, string.Format("{0}.jpg", filejpg));
                // The using block closes the file before sharing starts, so the share sheet opens
                // a complete file.
                using (System.IO.FileStream KeyCacheFile = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
                {
                    d.CopyTo(KeyCacheFile);
                }
                // Controls are restored before the share sheet awaits, so the button is usable
                // again while sharing is open.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    Btn_GetpicIndicator.IsVisible = false;
                    Btn_GetpicIndicator.IsBusy = false;
                    Btn_Getpic.IsEnabled = true;
                    Btn_Getpic_LB1.IsVisible = true;
                    Btn_Getpic_LB2.IsVisible = true;

                    ShareFileRequest request = new ShareFileRequest();
                    request.Title = Title;
                    request.File = new ShareFile(fileName);
                    await Share.RequestAsync(request);
                });
            }
            catch
            {
                // Any failure along the way, including the cast or the file write, ends in the
                // alert and control restore.
                MainThread.BeginInvokeOnMainThread(() => Handel_Wrong_Getpic());
            }
        }
        private async void Handel_Wrong_Getpic()
        {
            // The controls are restored only after the alert is dismissed.
            await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            Btn_GetpicIndicator.IsVisible = false;
            Btn_GetpicIndicator.IsBusy = false;
            Btn_Getpic.IsEnabled = true;
            Btn_Getpic_LB1.IsVisible = true;
            Btn_Getpic_LB2.IsVisible = true;
        }
        #endregion
        #region "GetText Button Method"
        /// <summary>
        /// No network call is made here: the receipt text is assembled from local fields only.
        /// </summary>
        private async void Btn_GetTextMethod()
        {
            try
            {
                MobileTransferReception t = new MobileTransferReception();
                t.From = HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture);
                t.To = ShabaDestination;
                // Unlike the image request, ToName holds only the recipient name, and the bank
                // gets its own line below.
                t.ToName = DestinationName;
                // "n0" adds group separators and drops decimals, so 1500000 becomes "1,500,000"
                // followed by the currency word.
                t.Money = Price.ToString("n0", englishUSCulture) + " ریال ";
                t.PDate = Date;
                t.TransferRefrence = RefID;
                t.TransferDatetime = Date;
                t.karmozd = Karmozd.ToString(englishUSCulture);
                t.Description = Description;
                t.CustomerFullName = Helper.Settings.CustomerName;

                // Every line, including the last, ends with "\n", so the shared text ends with a
                // trailing newline.
                var Reception = Config.CompanyName + "\n";
                Reception = Reception + "نام واریز کننده: " + t.CustomerFullName + "\n";
                Reception = Reception + "حساب مبدا: " + t.From + "\n";
                Reception = Reception + "کارت مقصد: " + t.To + "\n";
                Reception = Reception + "نام گیرنده: " + t.ToName + "\n";
                Reception = Reception + "نام بانک: " + BankName + "\n";
                Reception = Reception + "مبلغ: " + t.Money + "\n";
                Reception = Reception + "کارمزد: " + t.karmozd + "\n";
                Reception = Reception + "تاریخ انتقال: " + t.TransferDatetime + "\n";
                Reception = Reception + "کد رهگیری: " + t.TransferRefrence + "\n";
                Reception = Reception + "توضیحات: " + t.Description + "\n";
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
                        Title = "رسید انتقال وجه",
                    });
                });
            }
            catch
            {
                MainThread.BeginInvokeOnMainThread(() => Handel_Wrong_GetTextMethod());
            }
        }
        /// <summary>
        /// Mirrors Handel_Wrong_Getpic, but restores the text button's controls instead.
        /// </summary>
        private async void Handel_Wrong_GetTextMethod()
        {
            await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            Btn_GetTextIndicator.IsVisible = false;
            Btn_GetTextIndicator.IsBusy = false;
            Btn_GetText.IsEnabled = true;
            Btn_GetText_LB1.IsVisible = true;
            Btn_GetText_LB2.IsVisible = true;
        }
        #endregion


    }
}
