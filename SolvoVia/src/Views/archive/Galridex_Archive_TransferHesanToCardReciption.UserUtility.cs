// Left out of the build (SolvoVia.csproj, Repeats): the picture and text receipt as
// Galridex_Archive_TransferHesanToCardReciption.xaml.cs first had them, through UserUtility.GetReceiptImage, SaveReceipt,
// GetTransferMessage, MobileNumberUser and Help.ToLatinNumbers (found nowhere). The page's handlers now run
// Btn_Getpic_ClickAsync/Btn_GetText_ClickAsync (GalridexWBS.ZalvotoNovin_Report_Hesab_To_CardTransfer,
// Galridex_Archive_TransferHesanToCardReciption.Share.cs).
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Linq;
using System.Threading;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.archive
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Galridex_Archive_TransferHesanToCardReciption : FormsControls.Base.AnimationPage
    {

        /// <summary>
        /// Handles the picture-receipt button. It pauses the logout timer and swaps the button and
        /// its two labels for the busy indicator. The receipt image is then built and saved on a
        /// separate thread, so this handler returns to the UI at once.
        /// </summary>
        private void Btn_Getpic_Clicked(object sender, EventArgs e)
        {

            // Stopped so that the idle logout cannot fire while the receipt is being made. The
            // worker lambda starts it again as its last step, in every case.
            LogoutTimer.Stop();
            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;
            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;

            // The lambda is async and has no synchronization context, so its code after each await
            // is not tied to the UI thread. For that reason every control change below goes
            // through MainThread.BeginInvokeOnMainThread.
            Thread thrd = new Thread(async () =>
            {
                // The date's digits are converted with Help.ToLatinNumbers and cut to the first
                // five characters. It then goes to the receipt with the transfer details and this
                // page's Navigation.
                string Path = await UserUtility.GetReceiptImage(CardDestination, Karmozd, DestinationName, RefID, Help.ToLatinNumbers(Date).Substring(0, 5), BankName, Description, Price, Karmozd, this.Navigation);
                // A null path means no image was produced. The busy indicator, button and labels
                // are restored only in that branch.
                if (Path != null)
                {
                    // SourceId must hold text that parses as an int, or int.Parse throws. The
                    // parsed value is saved with the receipt as its request id.
                    int IntgerReqID = int.Parse(SourceId);
                    await UserUtility.SaveReceipt(Path, UserUtility.MobileNumberUser, 0, IntgerReqID);

                }
                else
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Btn_GetpicIndicator.IsVisible = false;
                        Btn_GetpicIndicator.IsBusy = false;
                        Btn_Getpic.IsEnabled = true;
                        Btn_Getpic_LB1.IsVisible = true;
                        Btn_Getpic_LB2.IsVisible = true;
                    });
                }

                // This runs after both branches, so the logout timer resumes whether or not a
                // receipt was made.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    LogoutTimer.Start();
                });
            });
            thrd.Start();
        }

        /// <summary>
        /// Text counterpart of Btn_Getpic_Clicked, with the same timer and busy-state handling. Its
        /// result is message text rather than an image path.
        /// </summary>
        private void Btn_GetText_Clicked(object sender, EventArgs e)
        {

            LogoutTimer.Stop();
            Btn_GetTextIndicator.IsVisible = true;
            Btn_GetTextIndicator.IsBusy = true;
            Btn_GetText.IsEnabled = false;
            Btn_GetText_LB1.IsVisible = false;
            Btn_GetText_LB2.IsVisible = false;
            Thread thrd = new Thread(async () =>
            {
                string StrText = await UserUtility.GetTransferMessage(CardDestination, Karmozd, DestinationName, RefID, Help.ToLatinNumbers(Date).Substring(0, 5), BankName, Description, Price, Karmozd, this.Navigation);
                if (StrText != null)
                {
                    // The sms: URI has no recipient, so the device's messaging app opens with
                    // StrText as the message body.
                    await Browser.OpenAsync("sms:?body=" + StrText);

                }
                else
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Btn_GetTextIndicator.IsVisible = false;
                        Btn_GetTextIndicator.IsBusy = false;
                        Btn_GetText.IsEnabled = true;
                        Btn_GetText_LB1.IsVisible = true;
                        Btn_GetText_LB2.IsVisible = true;
                    });
                }
                // Restarts the timer on the main thread in both branches, matching the stop at the
                // start of the handler.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    LogoutTimer.Start();
                });
            });
            thrd.Start();
        }
    }
}
