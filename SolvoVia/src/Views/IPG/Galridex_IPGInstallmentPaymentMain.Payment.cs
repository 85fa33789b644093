/*
 * Fetches the service's offered payment amount for the current loan
 * (VamDestinationmodel.CurrentVam) and fills PriceEntry and its Persian-words label. It then
 * checks the entered amount against CurrentIPG's limits, requests a transfer token and opens the
 * gateway page in the system browser. Both methods may run off the UI thread, so every control
 * change is posted through MainThread. Each exit path from either method turns the shimmer off or
 * puts the submit button back.
 */
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using Newtonsoft.Json;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.IPG
{
    public partial class Galridex_IPGInstallmentPaymentMain : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// The returned predicate captures the selected value, so each call yields a filter
        /// matching loans whose VamID equals it.
        /// </summary>
        private static Func<VamModel, bool> VamIdMatches(long selected)
        {
            return x => x.VamID == selected;
        }

        private void LoadOfferPrice()
        {
            try
            {
                GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // A null CurrentVam or a failed service call throws here and ends in the catch's
                // generic alert.
                OfferPrice = galridexWBS.Offer_Price_For_LoanPayment(Settings.Username, Settings.Password, Settings.HashDeviceID, VamDestinationmodel.CurrentVam.VamID);
                // Only a positive LoanID counts as a valid offer; zero or negative shows the error
                // label and leaves PriceEntry unchanged.
                if (OfferPrice.LoanID > 0)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        PriceEntry.Value = OfferPrice.OfferPricePayment;
                        // The rial amount is turned into toman by integer division, e.g. 1,250,000
                        // becomes 125,000, and 7 becomes 0.
                        long toman = Convert.ToInt64(OfferPrice.OfferPricePayment) / 10;
                        if (toman > 0)
                        {
                            LA_PersianPrice.Text = HumanReadableInteger.NumberToText(toman, Language.Persian) + " تومان ";
                        }
                        else
                        {
                            // Amounts under 10 rials give zero toman, so the words label is
                            // cleared instead of reading zero.
                            LA_PersianPrice.Text = "";
                        }
                        ShimmerMain.IsActive = false;
                    });
                }
                else
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        LA_Error.Text = "شماره وام صحیح نمی باشد";
                        LA_Error.IsVisible = true;
                        ShimmerMain.IsActive = false;
                    });
                }
            }
            catch
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    ShimmerMain.IsActive = false;
                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                });
            }
        }

        /// <summary>
        /// The caller supplies the service client. Every outcome, including both limit failures, an
        /// empty token, success and exceptions, restores the spinner and submit button.
        /// </summary>
        private void SubmitPayment(GalridexWBS galridexWBS)
        {
            try
            {
                // The amount is parsed from its text form, so a non-integer value throws and
                // reaches the catch. Bounds are inclusive: with a maximum of 500,000 an entry of
                // 500,000 passes and 500,001 is rejected.
                if (long.Parse(PriceEntry.Value.ToString()) > CurrentIPG.MaxPriceTransfer.Value)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        LA_Error.IsVisible = true;
                        LA_Error.Text = " حداکثر مبلغ برای این درگاه  " + CurrentIPG.MaxPriceTransfer.Value.ToString() + "ریال می باشد";
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                    return;
                }
                if (long.Parse(PriceEntry.Value.ToString()) < CurrentIPG.MinPriceTransfer.Value)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        LA_Error.IsVisible = true;
                        LA_Error.Text = " حداقل مبلغ برای این درگاه  " + CurrentIPG.MinPriceTransfer.Value.ToString() + "ریال می باشد";
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                    return;
                }
                // The same fixed payment-type identifier is saved to Settings and sent with the
                // token request.
                Settings.IPGPaymentType = Guid.Parse("645C8FCF-818B-498F-82B9-E6035F9EAC10");
                TransferToken transferToken = galridexWBS.GetTransferToken(Settings.Username, Settings.Password, Settings.HashDeviceID, VamDestinationmodel.CurrentVam.VamID.ToString(), 0, long.Parse(PriceEntry.Value.ToString()), VamDestinationmodel.CurrentVam.VamID.ToString(), false, CurrentIPG.UidIpg, Guid.Parse("645C8FCF-818B-498F-82B9-E6035F9EAC10"), string.Empty);
                // An empty token string is reported inline; a null transferToken instead throws
                // and reaches the catch.
                if (string.IsNullOrEmpty(transferToken.Token))
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        LA_Error.IsVisible = true;
                        LA_Error.Text = "خطای سیستمی : دوباره تلاش کنید";
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                    return;
                }
                // The logout timer is stopped before the browser opens and is not restarted on
                // this path.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    LogoutTimer.Stop();
                    await Browser.OpenAsync(Config.PaymetURl + "/ipg/pay/" + transferToken.RequestCode.ToString(), BrowserLaunchMode.SystemPreferred);
                });
                // Queued after the browser post, so the button is reset without waiting for
                // OpenAsync to finish.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Btn_SubmitIndicator.IsVisible = false;
                    Btn_SubmitIndicator.IsBusy = false;
                    Btn_Submit.IsEnabled = true;
                    Btn_SubmitLabel.IsVisible = true;
                });
            }
            catch
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // Stopping then starting restarts the logout timer, since the user stays in
                    // the app after a failure.
                    LogoutTimer.Stop();
                    LogoutTimer.Start();
                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    Btn_SubmitIndicator.IsVisible = false;
                    Btn_SubmitIndicator.IsBusy = false;
                    Btn_Submit.IsEnabled = true;
                    Btn_SubmitLabel.IsVisible = true;
                });
            }
        }
    }
}
