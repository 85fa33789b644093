// Left out of the build (SolvoVia.csproj, Repeats): the picture and text receipt as Galridex_Archive_IPGLocalReciption.xaml.cs
// first had them, through API.Instance, GetKarmozd, BankAccountsViewModel, TextFromImage and the Galridex_Archive*_IPG_new
// pages (found nowhere). The page's handlers now run SharePictureReception/ShareTextReception (GalridexWBS.Report_Transfer,
// Galridex_Archive_IPGLocalReciption.Share.cs).
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using RestSharp;
using Syncfusion.XForms.PopupLayout;
using Plugin.DeviceInfo;
using System.Timers;
using SolvoVia.CustomViewModels;
using Newtonsoft.Json;
using Syncfusion.SfBusyIndicator.XForms;
using System.Globalization;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_Archive_IPGLocalReciption : AnimationPage
    {
        /// <summary>
        /// Requests the local receipt URL for this transfer, downloads the image it points to and
        /// shows the bytes in a modal image page. The work runs on a new thread. The fee argument
        /// is Karmozd when both Karmozd and Price are above zero. Otherwise GetKarmozd computes it,
        /// cast to int, from the accounts whose AccountNumber equals CardDestination and SourceId.
        /// </summary>
        private void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;
            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;
            // The lambda is async, so this thread only runs up to the first await that does not
            // finish at once. The remaining steps continue wherever the awaited task resumes,
            // which is why controls are changed only through BeginInvokeOnMainThread.
            Thread th = new Thread(async () => {
                // Example: Karmozd 1500 with Price 0 still goes to GetKarmozd, because the page's
                // own value is used only when both are positive. FirstOrDefault gives null for an
                // account number that is not in BankAccountsViewModel.Accounts.
                Uri url = await API.Instance.GetLocalReceiptUrlAsync(SourceId, CardDestination, Price, RefID,      Karmozd > 0 && Price > 0? Karmozd: (int)GetKarmozd(BankAccountsViewModel.Accounts.FirstOrDefault(BA => BA.AccountNumber == CardDestination), BankAccountsViewModel.Accounts.FirstOrDefault(BA => BA.AccountNumber == SourceId), Price, TransferType.IPG));
                byte[] picBytes = await API.Instance.GetImageAsync(url);
                // The receipt page is shown on the main thread, and the button is usable again
                // once it is shown.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    this.Shake();
                    await Navigation.PushModalAsync(new Galridex_ArchiveImage_IPG_new(picBytes));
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
        /// Same flow as Btn_Getpic_Clicked, with three differences: the server gives an email
        /// receipt URL, the downloaded bytes are run through TextFromImage to get text, and a modal
        /// text page shows that text. The fee argument follows the same rule.
        /// </summary>
        private void Btn_GetText_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_GetTextIndicator.IsVisible = true;
            Btn_GetTextIndicator.IsBusy = true;
            Btn_GetText.IsEnabled = false;
            Btn_GetText_LB1.IsVisible = false;
            Btn_GetText_LB2.IsVisible = false;
            Thread th = new Thread(async() =>{
                Uri url = await API.Instance.GetEmailReceiptUrlAsync(SourceId, CardDestination, Price, RefID, Karmozd > 0 && Price > 0 ? Karmozd : (int)GetKarmozd(BankAccountsViewModel.Accounts.FirstOrDefault(BA => BA.AccountNumber == CardDestination), BankAccountsViewModel.Accounts.FirstOrDefault(BA => BA.AccountNumber == SourceId), Price, TransferType.IPG));
                byte[] byteArray = await API.Instance.GetByteArrayAsync(url);
                // The downloaded bytes are wrapped in a MemoryStream so that TextFromImageAsync
                // can read them as a stream.
                MemoryStream stream = new MemoryStream(byteArray);
                string Text =  await new TextFromImage().TextFromImageAsync(stream,"recignition");
                // The receipt page is shown on the main thread, and the button is usable again
                // once it is shown.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    this.Shake();
                    await Navigation.PushModalAsync(new Galridex_ArchiveText_IPG_new(Text));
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
