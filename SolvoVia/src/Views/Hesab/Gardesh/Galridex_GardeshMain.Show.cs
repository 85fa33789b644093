/*
 * Part of a page class with four handlers for account turnover. Two of them fetch a turnover PDF
 * for the current account from the web service and open it; the other two push a
 * Galridex_GardeshTopN page. Each pair has one handler for a date range, taken from
 * gardeshFromToDateViewModel, and one for a last-N count. For a PDF, the service returns a stream,
 * which is copied to a uniquely named file in the cache directory and then handed to the system
 * launcher. On both success and failure, each handler posts work to the main thread that hides its
 * button's busy indicator, re-enables the button and shows its label again.
 */
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using FormsControls.Base;
using System;
using System.IO;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Gardesh
{
    public partial class Galridex_GardeshMain : AnimationPage
    {
        /// <summary>
        /// The service call is synchronous, and no await comes before it, so it runs on whichever
        /// thread calls this method; only the UI work is posted to the main thread.
        /// </summary>
        private async void GetFromToDatePdf()
        {
            try
            {
                GalridexWBS service = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // The cast assumes the service returns a MemoryStream. Any other stream type
                // throws InvalidCastException, which ends in the catch below.
                MemoryStream pdf = (MemoryStream)service.Account_Turnover_Up_To_Date_PDF(Settings.Username, Settings.Password, Settings.HashDeviceID, model.CurrentHesab.HesabType, model.CurrentHesab.hesabID, gardeshFromToDateViewModel.FromDate, gardeshFromToDateViewModel.ToDate);
                // A new Guid per download gives each PDF its own cache file, so repeated requests
                // don't write over a file a viewer may still have open.
                Guid id = Guid.NewGuid();
                string fileName = Path.Combine(FileSystem.CacheDirectory, string.Format("{0}.pdf", id));
                // Disposing the FileStream at the end of the using block flushes and closes it
                // before the launcher is asked to open the file.
                using (FileStream file = new FileStream(fileName, FileMode.Create))
                {
                    pdf.CopyTo(file);
                }
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await Launcher.OpenAsync(new OpenFileRequest { File = new ReadOnlyFile(fileName) });
                    Btn_ShowFromToDateGetPdfIndicator.IsVisible = false;
                    Btn_ShowFromToDateGetPdfIndicator.IsBusy = false;
                    Btn_ShowFromToDateGetPdf.IsEnabled = true;
                    Btn_ShowFromToDateGetPdfLabel.IsVisible = true;
                });
            }
            catch
            {
                // The alert is awaited, so the button only comes back after the user dismisses it.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    Btn_ShowFromToDateGetPdfIndicator.IsVisible = false;
                    Btn_ShowFromToDateGetPdfIndicator.IsBusy = false;
                    Btn_ShowFromToDateGetPdf.IsEnabled = true;
                    Btn_ShowFromToDateGetPdfLabel.IsVisible = true;
                });
            }
        }

        /// <summary>
        /// Builds and pushes the range page on the main thread. The try only covers posting that
        /// work, not what the lambda does later.
        /// </summary>
        private async void ShowFromToDate()
        {
            try
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    Galridex_GardeshTopN page = new Galridex_GardeshTopN(model.CurrentHesab, gardeshFromToDateViewModel.FromDate, gardeshFromToDateViewModel.ToDate);
                    await Navigation.PushAsync(page, true);
                    Btn_ShowFromToDateIndicator.IsVisible = false;
                    Btn_ShowFromToDateIndicator.IsBusy = false;
                    Btn_ShowFromToDate.IsEnabled = true;
                    Btn_ShowFromToDateLabel.IsVisible = true;
                });
            }
            catch
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // Unlike the PDF handlers, a failure here stops LogoutTimer before the alert
                    // is shown.
                    LogoutTimer.Stop();
                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    Btn_ShowFromToDateIndicator.IsVisible = false;
                    Btn_ShowFromToDateIndicator.IsBusy = false;
                    Btn_ShowFromToDate.IsEnabled = true;
                    Btn_ShowFromToDateLabel.IsVisible = true;
                });
            }
        }

        /// <summary>
        /// TopN arrives as text. For example, "10" asks the service for the last 10 turnovers.
        /// </summary>
        private async void GetTopNPdf(string TopN)
        {
            try
            {
                GalridexWBS service = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // int.Parse throws if the count is not numeric. The catch below handles it.
                MemoryStream pdf = (MemoryStream)service.Account_The_Last_n_Rounds_PDF(Settings.Username, Settings.Password, Settings.HashDeviceID, model.CurrentHesab.HesabType, model.CurrentHesab.hesabID, int.Parse(TopN));
                Guid id = Guid.NewGuid();
                string fileName = Path.Combine(FileSystem.CacheDirectory, string.Format("{0}.pdf", id));
                using (FileStream file = new FileStream(fileName, FileMode.Create))
                {
                    pdf.CopyTo(file);
                }
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await Launcher.OpenAsync(new OpenFileRequest { File = new ReadOnlyFile(fileName) });
                    Btn_ShowTopNGetPdfIndicator.IsVisible = false;
                    Btn_ShowTopNGetPdfIndicator.IsBusy = false;
                    Btn_ShowTopNGetPdf.IsEnabled = true;
                    Btn_ShowTopNGetPdfLabel.IsVisible = true;
                });
            }
            catch
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    Btn_ShowTopNGetPdfIndicator.IsVisible = false;
                    Btn_ShowTopNGetPdfIndicator.IsBusy = false;
                    Btn_ShowTopNGetPdf.IsEnabled = true;
                    Btn_ShowTopNGetPdfLabel.IsVisible = true;
                });
            }
        }

        /// <summary>
        /// If Cmb_TopN has no selection, SelectedValue.ToString() throws, and that exception ends
        /// in the catch below.
        /// </summary>
        private async void ShowTopN()
        {
            try
            {
                // The selected count is parsed when ShowTopN is called, so a bad value reaches
                // the catch below.
                int topN = int.Parse(Cmb_TopN.SelectedValue.ToString());
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // This uses the count overload of Galridex_GardeshTopN, where ShowFromToDate
                    // passes two dates.
                    Galridex_GardeshTopN page = new Galridex_GardeshTopN(model.CurrentHesab, topN);
                    await Navigation.PushAsync(page, true);
                    Btn_ShowIndicator.IsVisible = false;
                    Btn_ShowIndicator.IsBusy = false;
                    // This handler restores Btn_Hesab, not a Btn_Show button, alongside the
                    // Btn_Show indicator and label.
                    Btn_Hesab.IsEnabled = true;
                    Btn_ShowLabel.IsVisible = true;
                });
            }
            catch
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // Like ShowFromToDate, a failure here stops LogoutTimer before the alert is
                    // shown.
                    LogoutTimer.Stop();
                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    Btn_ShowIndicator.IsVisible = false;
                    Btn_ShowIndicator.IsBusy = false;
                    Btn_Hesab.IsEnabled = true;
                    Btn_ShowLabel.IsVisible = true;
                });
            }
        }
    }
}
