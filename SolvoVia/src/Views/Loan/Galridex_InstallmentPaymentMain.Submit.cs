/*
 * Two click handlers that submit an installment payment toward the loan in
 * VamDestinationmodel.CurrentVam. One pays from the account in HesabSourcemodel: it checks the
 * account is active and the amount is covered, gets a transfer token, then opens
 * Galridex_InstallmentPaymentToken. The other pays through an online gateway: it picks the
 * auto-selected gateway, checks the amount against that gateway's limits and the account's active
 * flag, gets a token, and opens the payment URL in the system browser. Both handlers show a busy
 * indicator and disable Btn_Submit at the start, and every return path and the catch block put the
 * button back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Loan
{
    public partial class Galridex_InstallmentPaymentMain : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Busy state is set before any awaited call so Btn_Submit cannot be pressed again while a
        /// request is in flight.
        /// </summary>
        private async void Btn_SubmitIndicatorClick(object sender, EventArgs e)
        {
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            Btn_SubmitIndicator.IsVisible = true;


            try
            {
                // Task.Run moves the blocking web-service call onto a thread-pool thread, so the
                // page keeps responding while it waits.
                Amount_To_Be_Bwithdrawn Amount = await Task.Run(() => galridexWBS.Amount_To_Be_Bwithdrawn(Helper.Settings.Username, Helper.Settings.Password, Helper.Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.hesabID, HesabSourcemodel.CurrentHesab.HesabType));

                // An inactive account stops the flow before any token is requested. The error
                // shows in LA_Error and the button is restored.
                if (!Amount.Active)
                {
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                     {
                         LA_Error.IsVisible = true;
                         LA_Error.Text = "حساب شما مسدود می باشد";
                         Btn_SubmitIndicator.IsVisible = false;
                         Btn_SubmitIndicator.IsBusy = false;
                         Btn_Submit.IsEnabled = true;
                         Btn_SubmitLabel.IsVisible = true;
                     });
                    return;
                }
                else
                {
                    // The amount may equal AmountWithdrawn but not exceed it. For example, if
                    // AmountWithdrawn is 400000, an entry of 400000 passes and 400001 shows the
                    // balance error.
                    if (long.Parse(PriceEntry.Value.ToString(), englishUSCulture) > Amount.AmountWithdrawn)
                    {
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = "موجودی حساب شما کافی نیست";
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                        });
                        return;
                    }
                    long price = long.Parse(PriceEntry.Value.ToString(), englishUSCulture);
                    // The token request carries the source account id and type, the price, and the
                    // loan VamID as the destination. Guid.Empty takes the place where the gateway
                    // path passes the gateway's UidIpg, and the fixed Guid here differs from the
                    // one the gateway path uses.
                    TransferToken transferToken = await Task.Run(() => galridexWBS.GetTransferToken(Helper.Settings.Username, Helper.Settings.Password, Helper.Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.hesabID.ToString(englishUSCulture), (short)HesabSourcemodel.CurrentHesab.HesabType, price, VamDestinationmodel.CurrentVam.VamID.ToString(englishUSCulture), false, Guid.Empty, Guid.Parse("E9B8084F-E590-4F34-8F43-7EBE0885CF3F"), ""));
                    // A null or empty Token counts as a failed request. The user can retry,
                    // because the button is restored.
                    if (string.IsNullOrEmpty(transferToken.Token))
                    {
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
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


                    // The next page gets both models, the amount, the token and
                    // OfferPrice.CustomerCode. The button reset is queued separately and does not
                    // wait for the push, so the button is ready again when the user comes back to
                    // this page.
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PushAsync(new Galridex_InstallmentPaymentToken(HesabSourcemodel, VamDestinationmodel, long.Parse(PriceEntry.Value.ToString(), englishUSCulture), transferToken, OfferPrice.CustomerCode), true);
                    });
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });


                }



            }
            catch
            {
                // An exception from the web calls or from parsing PriceEntry ends here. Stop then
                // Start restarts LogoutTimer's countdown, and the button is restored only after
                // the alert is closed.
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                 {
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
        

        /// <summary>
        /// Gateway path. Here the web-service calls are made directly in the handler, without
        /// Task.Run.
        /// </summary>
        private async void Btn_Submit_IPG_Click(object sender, EventArgs e)
        {
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            Btn_SubmitIndicator.IsVisible = true;
            try
            {
                List<Ipg> IPGLIST = new List<Ipg>() { };
                Ipg CurrentIPG = new Ipg();
                // The list created above is replaced by the service result.
                IPGLIST = galridexWBS.GetIPG(Helper.Settings.Username, Helper.Settings.Password, Helper.Settings.HashDeviceID);

                // With no gateways there is nothing to pay through, so an alert is shown and the
                // handler returns.
                if (IPGLIST.Count == 0)
                {
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        LogoutTimer.Stop();
                        LogoutTimer.Start();
                        await DisplayAlert("", "درگاهی برای پرداخت تعریف نشده است", "بستن");
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                    return;
                }
                // The first gateway with AutoSelect set is used for both the limit checks and the
                // token request.
                CurrentIPG = IPGLIST.Where(x => x.AutoSelect == true).First();
                // The same fixed Guid is passed to GetTransferToken below.
                Helper.Settings.IPGPaymentType = Guid.Parse("645C8FCF-818B-498F-82B9-E6035F9EAC10");
                // Both limits are inclusive. For example, with MinPriceTransfer 10000 and
                // MaxPriceTransfer 500000000, an entry of 600000000 fails this check, 5000 fails
                // the next, and 10000 passes. The message includes the limit value.
                if (long.Parse(PriceEntry.Value.ToString()) > CurrentIPG.MaxPriceTransfer.Value)
                {
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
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
                // Reached only when the amount is within the maximum.
                if (long.Parse(PriceEntry.Value.ToString()) < CurrentIPG.MinPriceTransfer.Value)
                {
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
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
                else
                {
                    // Only the Active flag is checked on this path. The amount is not compared
                    // with AmountWithdrawn, since the money comes through the gateway.
                    Amount_To_Be_Bwithdrawn Amount = galridexWBS.Amount_To_Be_Bwithdrawn(Helper.Settings.Username, Helper.Settings.Password, Helper.Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.hesabID, HesabSourcemodel.CurrentHesab.HesabType);

                    if (!Amount.Active)
                    {
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = "حساب شما مسدود می باشد";
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            Btn_SubmitLabel.IsVisible = true;
                        });
                        return;
                    }
                    // The account type is passed as 0, and the gateway's UidIpg goes where the
                    // account path passes Guid.Empty.
                    TransferToken transferToken = galridexWBS.GetTransferToken(Helper.Settings.Username, Helper.Settings.Password, Helper.Settings.HashDeviceID, VamDestinationmodel.CurrentVam.VamID.ToString(), 0, long.Parse(PriceEntry.Value.ToString()), VamDestinationmodel.CurrentVam.VamID.ToString(), false, CurrentIPG.UidIpg, Guid.Parse("645C8FCF-818B-498F-82B9-E6035F9EAC10"), string.Empty);
                    if (string.IsNullOrEmpty(transferToken.Token))
                    {
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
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
                    // The button is restored before the browser opens, so the page is usable when
                    // the user returns.
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                    // LogoutTimer is stopped and not restarted here, so the auto-logout countdown
                    // does not run while the user is in the browser. The URL ends with the token's
                    // RequestCode.
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        LogoutTimer.Stop();
                        await Xamarin.Essentials.Browser.OpenAsync(Config.PaymetURl + "/ipg/pay/" + transferToken.RequestCode.ToString(), Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
                    });


                }


            }
            catch
            {
                // Same recovery as the account path: restart LogoutTimer, show the alert, and
                // restore the button once the alert is closed.
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                {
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
