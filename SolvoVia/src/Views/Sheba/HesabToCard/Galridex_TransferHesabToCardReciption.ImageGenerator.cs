// Left out of the build: the first-written picture and text receipt handlers of
// Galridex_TransferHesabToCardReciption through ImageGenerator.GenerateTransfer and Services.SaveImage (found
// nowhere). The built handlers run GenerateReceptionPictureMethod and Btn_GetTextMethod (Galridex_TransferHesabToCardReciption.Share.cs) on their threads.
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.PopupLayout;
using System.Timers;
using Xamarin.Essentials;
using DNTPersianUtils.Core;
using FormsControls.Base;

namespace SolvoVia.Views.Sheba.HesabToCard
{
    public partial class Galridex_TransferHesabToCardReciption : AnimationPage
    {
        /// <summary>
        /// Restarts the session countdown, puts the picture button into a busy state, then builds
        /// and saves the receipt image on a new thread. The buttons are restored on the main thread
        /// whatever the outcome, because the restore step sits after the try/catch.
        /// </summary>
        private async void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            // Stop then Start restarts the countdown from its full interval, so a tap counts as
            // activity.
            LogoutTimer.Stop();
            LogoutTimer.Start();
            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;
            // Disabling the button blocks a second tap from starting another save while this one
            // runs.
            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;
            // The work leaves the UI thread so the page stays responsive, and the final UI changes
            // are sent back through MainThread.
            System.Threading.Thread th = new System.Threading.Thread(async () =>
            {
                try
                {
                    byte[] imageBytes = null;
                    // Amounts are formatted with "n0" in en-US, so 1500000 becomes "1,500,000".
                    // The sheba gets an "IR" prefix, and the card number is placed on the line
                    // below its label.
                    await System.Threading.Tasks.Task.Run(() => imageBytes = ImageGenerator.GenerateTransfer(HesabSourcemodel.CurrentHesab.strDesc
                   , Karmozd.ToString("n0", englishUSCulture), Price.ToString("n0", englishUSCulture), Lbl_PriceFA.Text, DestinationName, $"شماره حساب\n{_CardInfo.CardNumber}", "IR" + ShabaDestination, BankName, Description, RefID, Date));

                    var source = HesabSourcemodel.CurrentHesab.Hesab;
                    await AppearingAnimationAsync();
                    // The image is saved only when storage permission is granted. On any other
                    // status nothing is saved and no alert appears, but the buttons still reset.
                    if (await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.StoragePermission>() == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        string fileNameSave = "Transfer.jpg";
                        Services.SaveImage saveImage = new Services.SaveImage();
                        // Save reports success as a bool. True shows the saved-to-gallery alert,
                        // and false shows an alert asking the user to allow writing to storage.
                        bool result = saveImage.Save(fileNameSave, imageBytes, SaveImage.ImageFormat.JPG, "ZalmetoTablet");
                        if (result)
                        {
                            await DisplayAlert("", "تصویر رسید با موفقیت در پوشه گالری موبایل شما ذخیره شد", "بستن");
                        }
                        else
                        {
                            await DisplayAlert("", "خطای سیستمی لطفا مجوز نوشتن در فضای حافظه را فعال نما یید", "بستن");
                        }
                    }
                }
                catch (Exception)
                {
                    // An exception from generation, the permission request or the save ends up
                    // here with a generic system-error alert.
                    await DisplayAlert("", "خطای سیستمی", "بستن");
                }

                // This reverses the busy state set at the top of the handler.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Btn_GetpicIndicator.IsVisible = false;
                    Btn_GetpicIndicator.IsBusy = false;
                    Btn_Getpic.IsEnabled = true;
                    Btn_Getpic_LB1.IsVisible = true;
                    Btn_Getpic_LB2.IsVisible = true;
                });
            });
            th.Start();
        }

        /// <summary>
        /// Follows the same busy/thread/restore pattern as the picture handler. It shares a short
        /// plain-text receipt through the platform share sheet, and only after share permission is
        /// granted.
        /// </summary>
        private async void Btn_GetText_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            Btn_GetTextIndicator.IsVisible = true;
            Btn_GetTextIndicator.IsBusy = true;
            Btn_GetText.IsEnabled = false;
            Btn_GetText_LB1.IsVisible = false;
            Btn_GetText_LB2.IsVisible = false;
            System.Threading.Thread th = new System.Threading.Thread(async () =>
            {
                try
                {

                    var source = HesabSourcemodel.CurrentHesab.Hesab;

                    await AppearingAnimationAsync();
                    if (await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.SharePermission>() == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        // For Price 1500000 and Karmozd 2500, the first two lines read "1,500,000"
                        // with the rial unit and "2,500" with no unit. The date line and the
                        // tracking-code line (RefID) follow.
                        await Share.RequestAsync(new ShareTextRequest
                        {
                            Text = $"مبلغ : {Price.ToString("n0", englishUSCulture)} ریال\n" +
                                    $"کارمزد : {Karmozd.ToString("n0", englishUSCulture)}"
                                    + "\nتاریخ : " + Date +
                                    "\nکد رهگیری : " + RefID,
                            Title = "رسید انتقال حساب به کارت",
                        });
                    }

                }
                catch (Exception)
                {
                    await DisplayAlert("", "خطای سیستمی", "بستن");
                }
                // Runs after both the success and the error path, so the text button is always
                // usable again.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Btn_GetTextIndicator.IsVisible = false;
                    Btn_GetTextIndicator.IsBusy = false;
                    Btn_GetText.IsEnabled = true;
                    Btn_GetText_LB1.IsVisible = true;
                    Btn_GetText_LB2.IsVisible = true;
                });
            });
            th.Start();
        }
    }
}
