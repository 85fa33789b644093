// Left out of the build: the first-written picture and text receipt handlers of Galridex_TransferShebaReciption
// through GalridexRecipt, IMedia and Shared.Notification (found nowhere). The built handlers run BackgroundWork
// (Report_Shaba_Transfer) and BackgroundWork2 (Galridex_TransferShebaReciption.Share.cs) on their threads.
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;

namespace SolvoVia.Views.Sheba.Transfer
{
    public partial class Galridex_TransferShebaReciption : AnimationPage
    {
        /// <summary>
        /// Puts the picture button into a busy state, then on a new thread renders the receipt as
        /// an Image and saves it through the platform IMedia service. It then notifies the user of
        /// the saved path and restores the button on the main thread.
        /// </summary>
        private async void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();

            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;
            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;


            Thread t = new Thread(async () =>
            {
                try
                {
                    // The image is drawn from the source account's balance and number plus the
                    // transfer's destination, bank, amount, description, date, tracking code and
                    // fee.
                    Image recipt_img = GalridexRecipt.BackgroundView(HesabSourcemodel.CurrentHesab.Mojodi, HesabSourcemodel.CurrentHesab.HesabNumber, DestinationName, BankName, Price, Description, Date, RefID, Karmozd);

                    // Slashes and colons are replaced because they are not usable in file names. A
                    // date like yyyy/mm/dd hh:mm becomes yyyy_mm_dd hh_mm.jpg.
                    string fileName = Date.Replace("/", "_").Replace(":", "_") + ".jpg";
                    // DependencyService resolves the platform's IMedia implementation. The path
                    // that Save returns is shown in the notification.
                    var mm = Xamarin.Forms.DependencyService.Get<IMedia>().Save(fileName, recipt_img);
                    await Shared.Notification(true, "فایل رسید با موفقیت در مسیر" + mm + "ذخیره شد.");
                }
                catch
                {
                    // Any failure while rendering, saving or notifying shows a generic retry
                    // alert.
                    DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                }


                // Runs after either path, so the picture button always comes back.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Btn_GetpicIndicator.IsVisible = false;
                    Btn_GetpicIndicator.IsBusy = false;
                    Btn_Getpic.IsEnabled = true;
                    Btn_Getpic_LB1.IsVisible = true;
                    Btn_Getpic_LB2.IsVisible = true;
                });
            });
            t.Start();
        }

        /// <summary>
        /// Same busy/thread/restore pattern as the picture handler. It builds a text receipt,
        /// copies it to the clipboard and notifies the user.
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

            Thread t = new Thread(async () =>
            {
                try
                {
                    // Destination name and bank are joined with a space into one argument. Unlike
                    // the picture receipt, there is no separate bank field here.
                    string recipt_text = GalridexRecipt.GetText( HesabSourcemodel.CurrentHesab.Mojodi, HesabSourcemodel.CurrentHesab.HesabNumber, DestinationName + " " + BankName, Price, Description, Date, RefID, Karmozd);

                    // The receipt text replaces the current clipboard content.
                    Clipboard.SetTextAsync(recipt_text);
                    await Shared.Notification(true, "متن رسید در کلیپ بورد سیستم ذخیره شد.");
                }
                catch
                {
                    DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                }


                // Restores the text button on the main thread after success or failure.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Btn_GetTextIndicator.IsVisible = false;
                    Btn_GetTextIndicator.IsBusy = false;
                    Btn_GetText.IsEnabled = true;
                    Btn_GetText_LB1.IsVisible = true;
                    Btn_GetText_LB2.IsVisible = true;
                });
            });
            t.Start();
        }
    }
}
