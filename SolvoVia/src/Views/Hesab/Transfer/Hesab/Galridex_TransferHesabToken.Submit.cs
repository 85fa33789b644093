/*
 * Checks the one-time token typed on the transfer page and, if it matches, submits the account
 * transfer through the web service and then opens the receipt page. Every outcome updates the UI
 * inside MainThread.BeginInvokeOnMainThread and hides the busy indicator and re-enables the submit
 * button, so the page can be used again after an error. Suppresses analyzer warning RECS0165 for
 * the async void click handler below.
 */
#pragma warning disable RECS0165

using System;

using Syncfusion.SfBusyIndicator.XForms;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Transfer.Hesab
{
    public partial class Galridex_TransferHesabToken : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Being async void, this handler has no caller to receive exceptions, so the outer catch
        /// turns any failure, including web service errors, into an on-screen message.
        /// </summary>
        private async void Btn_Submit_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // A null or empty entry stops here, which also keeps the Trim call on
                // TokenEntry.Text below from running on null; whitespace-only input passes on to
                // the comparison.
                if (string.IsNullOrEmpty(TokenEntry.Text))
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        LA_Error.IsVisible = true;
                        LA_Error.Text = "رمز یکبارمصرف را وارد نمایید";
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                }
                else if (TransferTokenObject.Token.Trim() == TokenEntry.Text.Trim())
                {
                    // This branch runs only when the trimmed entry equals the trimmed
                    // TransferTokenObject.Token, using case-sensitive ordinal string equality. The
                    // service calls below run on the handler's thread with no await.
                    GalridexWBS TransferProvider = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    // The same trimmed token and the request code are sent with the transfer, and
                    // the returned RefID decides success.
                    var RefID = TransferProvider.Account_Financial_Deposit_Document(SolvoVia.Helper.Settings.Username, SolvoVia.Helper.Settings.Password, SolvoVia.Helper.Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.HesabType, HesabSourcemodel.CurrentHesab.hesabID, Price, HesabDestination, Description, TransferTokenObject.RequestCode.ToString(), TokenEntry.Text.Trim(), DestinationName, 0, SolvoVia.Helper.Settings.CustomerCode);
                    // A positive RefID counts as success; zero or negative goes to the transfer
                    // error branch.
                    if (RefID > 0)
                    {
                        // Reloads the source account after the transfer so its stored balance
                        // fields match the server, and stamps the refresh time with the current
                        // local time.
                        SolvoVia.Hesab hesabprop = TransferProvider.AccountBalance2(SolvoVia.Helper.Settings.Username, SolvoVia.Helper.Settings.Password, SolvoVia.Helper.Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.hesabID, HesabSourcemodel.CurrentHesab.HesabType);
                        HesabSourcemodel.CurrentHesab.Mojodi = hesabprop.fldMojoodi;
                        HesabSourcemodel.CurrentHesab.bardasht = hesabprop.bardasht;
                        HesabSourcemodel.CurrentHesab.Berozresani = DateTime.Now;

                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                            // The receipt gets the current time formatted as a Persian short
                            // date-time and the RefID as text.
                            var _Galridex_TransferHesabReciption = new Galridex_TransferHesabReciption(HesabSourcemodel, DestinationName, HesabDestination, Price, Description, DateTime.Now.ToPersianDateString(DateTimeExtension.PersianDateType.ShortDateTime), RefID.ToString());
                            // Inserting the receipt below this page and then popping replaces this
                            // page, so going back from the receipt does not return to token entry.
                            Navigation.InsertPageBefore(_Galridex_TransferHesabReciption, this);
                            await Navigation.PopAsync();
                        });
                    }
                    else
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = "خطای سیستمی انتقال وجه";
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                        });
                    }
                }
                else
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        LA_Error.IsVisible = true;
                        LA_Error.Text = "رمز یکبارمصرف اشتباه است";
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                }
            }
            catch
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // Only the catch path touches LogoutTimer, restarting it before showing the
                    // retry message.
                    LogoutTimer.Stop();
                    LogoutTimer.Start();
                    LA_Error.IsVisible = true;
                    LA_Error.Text = "خطای سیستمی لطفا دوباره تلاش کنید";
                    Btn_SubmitIndicator.IsVisible = false;
                    Btn_SubmitIndicator.IsBusy = false;
                    Btn_Submit.IsEnabled = true;
                    Btn_SubmitLabel.IsVisible = true;
                });
            }
        }
    }
}
