// Left out of the build (SolvoVia.csproj, Repeats): moved from Galridex_Archive_ShabaReciption.xaml.cs. The
// picture and text receipt drawn on the phone through bank.PayaShaba, UserUtility.shabaInformation, SaveImage and
// ISaveWindows (found nowhere); the page shares both receipts through GalridexWBS.Report_Shaba_Transfer
// (Btn_Getpic_ClickedAsync and Btn_GetText_ClickedAsync in Galridex_Archive_ShabaReciption.Share.cs).
using DNTPersianUtils.Core;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_Archive_ShabaReciption : FormsControls.Base.AnimationPage
    {
        private void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            // The timer is stopped while the receipt is built so that a logout cannot happen in
            // the middle of the work. Both the success path and the error path restart it.
            LogoutTimer.Stop();
            // The indicator is shown and the button disabled before the worker starts, so a second
            // tap cannot start a second build while one is running.
            Btn_GetpicIndicator.IsVisible = true; Btn_GetpicIndicator.IsBusy = true;
            Btn_Getpic.IsEnabled = false; Btn_Getpic_LB1.IsVisible = false; Btn_Getpic_LB2.IsVisible = false;
            // The receipt is built on a separate thread so the UI stays responsive, which is why
            // every control change below is posted through Device.BeginInvokeOnMainThread.
            Thread thread = new Thread(async () =>
            {
                // Any exception from the masking, ShowAckTransaction, the Base64 decode or the
                // file writes ends in the catch block below, which opens the error popup and
                // restores the button.
                try
                {
                    #region Digit

                    // SourceDigitsPreference 0 selects English digits, 1 selects both and 2
                    // selects Persian. Any other value leaves all three flags false.
                    bool Digit_FA = UserUtility.shabaInformation.SourceDigitsPreference == 2 ? true : false;
                    bool Digit_EN = UserUtility.shabaInformation.SourceDigitsPreference == 0 ? true : false;
                    bool Digit_BO = UserUtility.shabaInformation.SourceDigitsPreference == 1 ? true : false;

                    #endregion Digit

                    #region Mask

                    // These defaults hold when neither mask rule matches: Price_ is the plain
                    // price, both flags are false and SourceMask1 stays false, so -1 is passed as
                    // the digit position.
                    bool SourceMask1 = false;
                    string Price_ = Price.ToString(); //Amount
                    bool isFeghatAdadShow = false;
                    bool isValueTedad = false;
                    int digitdPosition = 0;

                    // Type 0 with Amount 1 only sets the flags, and Price_ is sent unmasked.
                    if (UserUtility.shabaInformation.SourceMask1Type == 0 && UserUtility.shabaInformation.SourceMask1Amount == 1)
                    {
                        isFeghatAdadShow = true; //Ta3dad 
                        isValueTedad = false; //Tedad sefr
                    }

                    // This block and the Type 0 block above never both run, because they test
                    // different SourceMask1Type values.
                    if (UserUtility.shabaInformation.SourceMask1Type == 2 && UserUtility.shabaInformation.SourceMask1Amount != 0)
                    {
                        isFeghatAdadShow = true; //Ent MoamelMablaghi
                        // SourceMask3Amount is made zero-based. For example Mask3 = 3 and Mask4 =
                        // 6 give start 2, end 6 and a width of 4. A price of 1250000 has 7
                        // characters, which is more than 4, so it is sent as "******".
                        int mablagh_mamniat_start = UserUtility.shabaInformation.SourceMask3Amount - 1;
                        int mablagh_mamniat_end = UserUtility.shabaInformation.SourceMask4Amount;
                        // nahve_namayesh is "******" when SourceMask5Amount is 0 or the price is
                        // wider than the mask width; otherwise it is a text built from the width
                        // and the price length.
                        string nahve_namayesh = UserUtility.shabaInformation.SourceMask5Amount == 0 ? "******" : (Price_.Length > mablagh_mamniat_end - mablagh_mamniat_start ? "******" : " چند 0 داره ؟ " + (mablagh_mamniat_end - mablagh_mamniat_start).ToString() + " = " + Price_.Length);

                        // This decides whether digitdPosition or -1 is passed to
                        // ShowAckTransaction.
                        SourceMask1 = Price_.Length > 0 && Price_.Length > mablagh_mamniat_start ? true : false;
                        digitdPosition = mablagh_mamniat_start;

                        // Worked example with start 2 and end 6 (width 4): a price of 500 has 3
                        // characters, so it is kept, and Price_ becomes "5" + "*" + nahve_namayesh
                        // + "*" + "", because Substring(Math.Min(7, 3)) is empty. Here SourceMask1
                        // is true (3 > 2), digitdPosition is 2 and isValueTedad is true (3 is not
                        // more than 4).
                        Price_ = Price_.Length > mablagh_mamniat_end - mablagh_mamniat_start ? "******" : Price_.Substring(0, mablagh_mamniat_start - 1) + "*" + nahve_namayesh + "*" + Price_.Substring(Math.Min(mablagh_mamniat_end + 1, Price_.Length));

                        // The length is taken from Price again because Price_ has already been
                        // replaced by the masked text.
                        isValueTedad = Price.ToString().Length > mablagh_mamniat_end - mablagh_mamniat_start ? false : true;
                    }

                    #endregion Mask
                    
                    // A new PayaShaba is created on each click, so no state is carried over from
                    // an earlier receipt.
                    bank.PayaShaba shaba = new bank.PayaShaba(); 
                    string result = null;
                    
                    // Task.Run moves the receipt drawing to the thread pool, and result is
                    // assigned inside the closure; it is read only after the await, so it is set
                    // by the time it is decoded.
                    await Task.Run(() => 
                    {
                        // The arguments are matched by position. BankName is passed twice, Karmozd
                        // is cast to ulong, and the digit position is -1 whenever SourceMask1 is
                        // false.
                        result = shaba.ShowAckTransaction(RefID, Description, isValueTedad, isFeghatAdadShow, CardDestination, DestinationName, BankName, Price_, (ulong) Karmozd, BankName, UserUtility.shabaInformation.SlipHeaderText, SourceId, Date,
                   SourceMask1 ? digitdPosition : -1, true, Digit_FA, Digit_EN, Digit_BO);});
                    
                    // A null or non-base64 result throws here, and the catch block then shows the
                    // error popup.
                    var stream = Convert.FromBase64String(result);

                    // The decoded bytes go to image.jpg in the cache directory, which is
                    // overwritten on every click. They are then read back, so blobImage holds the
                    // same bytes.
                    File.WriteAllBytes(Path.Combine(FileSystem.CacheDirectory, "image.jpg"), stream);

                    var blobImage = File.ReadAllBytes(Path.Combine(FileSystem.CacheDirectory, "image.jpg"));

                    // The same bytes are copied into image.png in the app data directory.
                    Stream screenshotStream = new MemoryStream(blobImage);
                    string documentsPath = FileSystem.AppDataDirectory;
                    string localFilename = "image.png";
                    string localPath = Path.Combine(documentsPath, localFilename);
                    FileStream streamFile = File.Open(localPath, FileMode.OpenOrCreate);
                    await screenshotStream.CopyToAsync(streamFile);
                    // SaveImage is awaited while streamFile is still open; the file stream is
                    // closed only after it returns.
                    await SaveImage();
                    streamFile.Close();

                    // A fresh MemoryStream is made from blobImage because screenshotStream has
                    // already been read to its end by CopyToAsync.
                    var ms = new MemoryStream(blobImage);
                    // DependencyService.Get returns null when no platform implementation is
                    // registered. The call would then throw and end up in the catch block.
                    var filePath = DependencyService.Get<ISaveWindows>().Save("screenShot.png", "image/png", ms);

                    // filePath is not used again; the receipt is reported only through the popup.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The busy state is cleared on the main thread because this code runs on
                        // the worker thread.
                        Btn_GetpicIndicator.IsBusy = false;
                        Btn_GetpicIndicator.IsVisible = false;
                        Btn_Getpic.IsEnabled = true;
                        Btn_Getpic_LB1.IsVisible = true;
                        Btn_Getpic_LB2.IsVisible = true;
                        LogoutTimer.Start();
                        // The success and error paths open the same popupnotification and differ
                        // only in the header title they set.
                        popupnotification.PopupView.HeaderTitle = "عکس فیش";
                        popupnotification.Content.IsVisible = true;
                        popupnotification.PopupView.IsOpen = true;
                    });
                }
                catch (Exception ex)
                {
                    // The exception is not shown to the user; the error popup replaces it, and the
                    // button and timer are restored here so the page is usable again.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        popupnotification.PopupView.HeaderTitle = "خطا";
                        popupnotification.Content.IsVisible = true;
                        popupnotification.PopupView.IsOpen = true;
                        Btn_GetpicIndicator.IsBusy = false;
                        Btn_GetpicIndicator.IsVisible = false;
                        Btn_Getpic.IsEnabled = true;
                        Btn_Getpic_LB1.IsVisible = true;
                        Btn_Getpic_LB2.IsVisible = true;
                        LogoutTimer.Start();
                    });
                }
            });
            // The handler returns as soon as the thread starts; the result arrives later through
            // the popup.
            thread.Start();

        }

        /// <summary>
        /// This builds the same receipt image with the same masking rules as Btn_Getpic_Clicked, so
        /// a change to one should be made in both.
        /// </summary>
        private void Btn_GetText_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // Only the Btn_GetText controls are toggled, so the picture button stays usable while
            // this one is busy.
            Btn_GetTextIndicator.IsVisible = true ; Btn_GetTextIndicator.IsBusy = true;
            Btn_GetText.IsEnabled = false; Btn_GetText_LB1.IsVisible = false; Btn_GetText_LB2.IsVisible = false;
            // As in the picture handler, the work runs off the main thread, and controls are
            // changed only inside BeginInvokeOnMainThread.
            Thread thread = new Thread(async () =>
            {
                try
                {
                    bank.PayaShaba shaba = new bank.PayaShaba();
                    string result = null;

                    // The same SourceDigitsPreference mapping is used: 2 gives Persian, 0 English
                    // and 1 both.
                    bool Digit_FA = UserUtility.shabaInformation.SourceDigitsPreference == 2 ? true : false;
                    bool Digit_EN = UserUtility.shabaInformation.SourceDigitsPreference == 0 ? true : false;
                    bool Digit_BO = UserUtility.shabaInformation.SourceDigitsPreference == 1 ? true : false;

                    // These are the same defaults as in the picture handler, which gives an
                    // unmasked price and a digit position of -1.
                    bool SourceMask1 = false;
                    string Price_ = Price.ToString(); //Amount
                    bool isFeghatAdadShow = false;
                    bool isValueTedad = false;
                    int digitdPosition = 0;

                    if (UserUtility.shabaInformation.SourceMask1Type == 0 && UserUtility.shabaInformation.SourceMask1Amount == 1)
                    {
                        isFeghatAdadShow = true; //Ta3dad 
                        isValueTedad = false; //Tedad sefr
                    }

                    // This is the same Type 2 rule: SourceMask3Amount minus one is the start,
                    // SourceMask4Amount is the end, and a price wider than end minus start becomes
                    // "******".
                    if (UserUtility.shabaInformation.SourceMask1Type == 2 && UserUtility.shabaInformation.SourceMask1Amount != 0)
                    {
                        isFeghatAdadShow = true; //Ent MoamelMablaghi
                        int mablagh_mamniat_start = UserUtility.shabaInformation.SourceMask3Amount - 1;
                        int mablagh_mamniat_end = UserUtility.shabaInformation.SourceMask4Amount;
                        string nahve_namayesh = UserUtility.shabaInformation.SourceMask5Amount == 0 ? "******" : (Price_.Length > mablagh_mamniat_end - mablagh_mamniat_start ? "******" : " چند 0 داره ؟ " + (mablagh_mamniat_end - mablagh_mamniat_start).ToString() + " = " + Price_.Length);

                        SourceMask1 = Price_.Length > 0 && Price_.Length > mablagh_mamniat_start ? true : false;
                        digitdPosition = mablagh_mamniat_start;

                        // The masked text replaces Price_, so the plain length used for
                        // isValueTedad on the next line comes from Price.
                        Price_ = Price_.Length > mablagh_mamniat_end - mablagh_mamniat_start ? "******" : Price_.Substring(0, mablagh_mamniat_start - 1) + "*" + nahve_namayesh + "*" + Price_.Substring(Math.Min(mablagh_mamniat_end + 1, Price_.Length));

                        isValueTedad = Price.ToString().Length > mablagh_mamniat_end - mablagh_mamniat_start ? false : true;
                    }

                    // The arguments are the same as in the picture handler, including the literal
                    // true and BankName given twice.
                    await Task.Run(() => { result = shaba.ShowAckTransaction(RefID, Description, isValueTedad, isFeghatAdadShow, CardDestination, DestinationName, BankName, Price_, (ulong)Karmozd, BankName, UserUtility.shabaInformation.SlipHeaderText,
                    SourceId, Date, SourceMask1 ? digitdPosition : -1, true, Digit_FA, Digit_EN, Digit_BO); });

                    // A null or non-Base64 result throws here and reaches the catch block, which
                    // opens the error popup.
                    var stream = Convert.FromBase64String(result);

                    // The same cache and app data file names are used as in the picture handler,
                    // so either button overwrites the files the other one wrote.
                    File.WriteAllBytes(Path.Combine(FileSystem.CacheDirectory, "image.jpg"), stream);

                    var blobImage = File.ReadAllBytes(Path.Combine(FileSystem.CacheDirectory, "image.jpg"));

                    Stream screenshotStream = new MemoryStream(blobImage);
                    string documentsPath = FileSystem.AppDataDirectory;
                    string localFilename = "image.png";
                    string localPath = Path.Combine(documentsPath, localFilename);
                    FileStream streamFile = File.Open(localPath, FileMode.OpenOrCreate);
                    await screenshotStream.CopyToAsync(streamFile);
                    // SaveImage is awaited before streamFile is closed, in the same order as in
                    // the picture handler.
                    await SaveImage();
                    streamFile.Close();

                    var ms = new MemoryStream(blobImage);
                    // A null from DependencyService.Get makes this call throw, so the error popup
                    // is shown.
                    var filePath = DependencyService.Get<ISaveWindows>().Save("screenShot.png", "image/png", ms);
                    // On success, the text button's busy state is cleared, the timer restarts and
                    // the receipt popup opens under the same title as the picture handler.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Btn_GetTextIndicator.IsBusy = false;
                        Btn_GetTextIndicator.IsVisible = false;
                        Btn_GetText.IsEnabled = true;
                        Btn_GetText_LB1.IsVisible = true;
                        Btn_GetText_LB2.IsVisible = true;
                        LogoutTimer.Start();
                        popupnotification.PopupView.HeaderTitle = "عکس فیش";
                        popupnotification.Content.IsVisible = true;
                        popupnotification.PopupView.IsOpen = true;
                    });
                }
                catch (Exception ex)
                {
                    // The catch block restores the text button and restarts the timer, so a failed
                    // build leaves the page ready for another try.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        popupnotification.PopupView.HeaderTitle = "خطا";
                        popupnotification.Content.IsVisible = true;
                        popupnotification.PopupView.IsOpen = true;
                        Btn_GetTextIndicator.IsBusy = false;
                        Btn_GetTextIndicator.IsVisible = false;
                        Btn_GetText.IsEnabled = true;
                        Btn_GetText_LB1.IsVisible = true;
                        Btn_GetText_LB2.IsVisible = true;
                        LogoutTimer.Start();
                    });
                }
            });
            // The thread starts after all the UI changes above, so the busy state is already shown
            // before any work begins.
            thread.Start();
        }

    }
}
