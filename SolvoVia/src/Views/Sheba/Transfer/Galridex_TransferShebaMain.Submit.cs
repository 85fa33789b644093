/*
 * Validates a Sheba transfer form and, when it passes, runs a chain of web service checks before
 * opening the token confirmation page. Quick field checks run on the UI thread. The service calls
 * run on a new background thread, and each one can stop the chain. Every stop sends a message and
 * a button reset back through MainThread.BeginInvokeOnMainThread. The calls depend on each other
 * in order: the karmozd feeds the balance and daily-limit checks, the Paya wage's Bankcode feeds
 * GetShabaInfo, and the results of all of them are handed to the next page.
 */
using System;
using System.Threading;
using SolvoVia.Helper;
using FormsControls.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Sheba.Transfer
{
    public partial class Galridex_TransferShebaMain : AnimationPage
    {
        /// <summary>
        /// Only the first failing condition is shown, because the checks form an else-if chain. The
        /// async void signature lets it serve as an event handler, but the method itself awaits
        /// nothing and returns as soon as the worker thread starts.
        /// </summary>
        private async void Submit(object sender, EventArgs e)
        {
            // The logout timer is stopped while the submit runs. Every error path starts it again;
            // after a successful request Appearing does, when the user comes back.
            LogoutTimer.Stop();

            // A whitespace-only Sheba number is rejected here.
            if (string.IsNullOrWhiteSpace(CardDestinationEntry.Text))
            {
                // Each early branch only sets the label and restarts the timer. The busy indicator
                // was never shown at this point, so there is nothing else to undo.
                LA_Error.IsVisible = true;
                LA_Error.Text = "شماره شبا  درست نیست";
                LogoutTimer.Start();
            }
            else if (PriceEntry.Value == null)
            {
                LA_Error.IsVisible = true;
                LA_Error.Text = "مبلغ وارد شده صحیح نمی باشد";
                LogoutTimer.Start();
            }
            else if (Int64.Parse(PriceEntry.Value.ToString()) < Config.MinShabaTransfer)
            {
                LA_Error.IsVisible = true;
                LA_Error.Text = " حداقل مبلغ وارد شده " + Config.MinShabaTransfer + "  ریال می باشد ";
                LogoutTimer.Start();
            }
            else if (string.IsNullOrEmpty(DescriptionEntry.Text))
            {
                LA_Error.IsVisible = true;
                LA_Error.Text = "وارد کردن شرح اجباری است";
                LogoutTimer.Start();
            }
            else
            {
                // These four assignments switch the button to busy and disable it, so a second tap
                // can't start another worker. Every failure branch below reverses the same four
                // properties.
                Btn_SubmitIndicator.IsVisible = true;
                Btn_SubmitIndicator.IsBusy = true;
                Btn_Submit.IsEnabled = false;
                Btn_SubmitLabel.IsVisible = false;
                // Dashes and underscores are removed after the digit conversion. For example,
                // "0601-2345_67" becomes "0601234567".
                var ShabaNumber = CardDestinationEntry.Text.ConvertDigitChar().Replace("-", "").Replace("_", "");
                // The test is case-insensitive and matches "ir" anywhere in the string, not only
                // at the start. So "0601234567" becomes "IR0601234567", while "ir0601234567" is
                // left lowercase.
                if (ShabaNumber.ToLower().Contains("ir") == false)
                {
                    ShabaNumber = "IR" + ShabaNumber;
                }

                // A new client is built for every submit from the Config credentials and URL.
                var galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // The service calls below block, so they run off the UI thread. Any control change
                // inside must go through BeginInvokeOnMainThread.
                var thread = new System.Threading.Thread(async () =>
                {
                    // The local format check runs before any network call. On failure, return ends
                    // the worker, so no fee or balance request is sent.
                    if (UserUtility.CheckSheba(ShabaNumber) == false)
                    {
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = "شماره شبا  درست نیست";
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            LogoutTimer.Start();
                            Btn_SubmitLabel.IsVisible = true;
                        });
                        return ;
                    }
                    // The karmozd is computed for this amount and destination. The next branch
                    // treats -1 as a failed calculation.
                    long karmozd = galridexWBS.KarmozdCalculator(Settings.Username, Settings.Password, Settings.HashDeviceID, long.Parse(PriceEntry.Value.ToString()), ShabaNumber);

                    if (karmozd == -1)
                    {
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = "خطای سیستمی : دوباره تلاش کنید";
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            LogoutTimer.Start();
                            Btn_SubmitLabel.IsVisible = true;
                        });
                        return;
                    }
                    // This fetches the withdrawable amount and active flag for the currently
                    // selected source account.
                    var Amount_To_Be_Bwithdrawn = galridexWBS.Amount_To_Be_Bwithdrawn(Settings.Username, Settings.Password, Settings.HashDeviceID,
                        HesabSourcemodel.CurrentHesab.hesabID, HesabSourcemodel.CurrentHesab.HesabType);

                    // An inactive account stops the chain before the balance comparison.
                    if (Amount_To_Be_Bwithdrawn.Active == false)
                    {

                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = "حساب شما مسدود می باشد";
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            LogoutTimer.Start();
                            Btn_SubmitLabel.IsVisible = true;
                        });
                    }
                    else if (Int64.Parse(PriceEntry.Value.ToString()) + karmozd > Amount_To_Be_Bwithdrawn.AmountWithdrawn)
                    {
                        // This branch is reached when the price plus karmozd exceeds
                        // AmountWithdrawn. For example, 1,000,000 + 5,000 = 1,005,000 against
                        // 1,000,000 available fails here.
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = "موجودی حساب شما کافی نیست";
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            LogoutTimer.Start();
                            Btn_SubmitLabel.IsVisible = true;

                        });
                    }
                    else if (Int64.Parse(PriceEntry.Value.ToString()) < 50000)
                    {
                        // This fixed floor of 50000 is checked only after the balance check, and
                        // separately from Config.MinShabaTransfer.
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            LA_Error.IsVisible = true;
                            LA_Error.Text = "حداقل مبلغ باید 50000  ریال باشد ";
                            Btn_SubmitIndicator.IsVisible = false;
                            Btn_SubmitIndicator.IsBusy = false;
                            Btn_Submit.IsEnabled = true;
                            LogoutTimer.Start();
                            Btn_SubmitLabel.IsVisible = true;
                        });
                    }
                    else
                    {
                        //get transfer wage
                        var transferWage =
                            galridexWBS.Galridex_Paya_KarmozdCalculator(Settings.Username, Settings.Password, Settings.HashDeviceID, ShabaNumber, Int64.Parse(PriceEntry.Value.ToString()),
                            "4519FBA3-CE43-4502-9424-17DED2629F78");
                        //check shaba
                        var shabainfo = galridexWBS.GetShabaInfo(Settings.Username, Settings.Password, Settings.HashDeviceID, ShabaNumber, Int64.Parse(PriceEntry.Value.ToString()),
                            HesabSourcemodel.CurrentHesab.HesabType,
                            HesabSourcemodel.CurrentHesab.hesabID, transferWage.Bankcode);
                        // Before this branch, the Paya wage call must run first, because its
                        // Bankcode is an argument to GetShabaInfo. A Sheba the service reports as
                        // incorrect gets the same message as the local format failure.
                        if (shabainfo.IsCorrect == false)
                        {
                            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                            {
                                LA_Error.IsVisible = true;
                                LA_Error.Text = "شماره شبا  درست نیست";
                                Btn_SubmitIndicator.IsVisible = false;
                                Btn_SubmitIndicator.IsBusy = false;
                                Btn_Submit.IsEnabled = true;
                                LogoutTimer.Start();
                                Btn_SubmitLabel.IsVisible = true;
                            });
                        }
                        else
                        {
                            //check maximum amount for day
                            var MaxShebaTransfer = galridexWBS.CheckMaxShebaTransferForToday(Settings.Username, Settings.Password, Settings.HashDeviceID, HesabSourcemodel.CurrentHesab.hesabID, (short)HesabSourcemodel.CurrentHesab.HesabType, long.Parse(PriceEntry.Value.ToString()) + karmozd, Settings.CustomerCode);
                            // The daily limit is checked against the price plus karmozd, the same
                            // total used in the balance comparison, together with the customer
                            // code.
                            if (MaxShebaTransfer == false)
                            {
                                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    LA_Error.IsVisible = true;
                                    LA_Error.Text = "مبلغ درخواستی انتقال از سقف روزانه شما بیشتر است";
                                    Btn_SubmitIndicator.IsVisible = false;
                                    Btn_SubmitIndicator.IsBusy = false;
                                    Btn_Submit.IsEnabled = true;
                                    LogoutTimer.Start();
                                    Btn_SubmitLabel.IsVisible = true;
                                });
                            }
                            else
                            {
                                // The token request sends the account id as a string and the price
                                // without the karmozd. It also passes false, Guid.Empty, a fixed
                                // Guid and the description.
                                var transferToken = galridexWBS.GetTransferToken(Settings.Username, Settings.Password, Settings.HashDeviceID,
                                    HesabSourcemodel.CurrentHesab.hesabID.ToString(), (short)HesabSourcemodel.CurrentHesab.HesabType,
                                    long.Parse(PriceEntry.Value.ToString()), ShabaNumber, false, Guid.Empty, Guid.Parse("63adca16-8f74-4c11-8461-b049282f2538"), DescriptionEntry.Text);
                                // A null or empty token is treated as a system error, using the
                                // same message as a failed karmozd calculation.
                                if (string.IsNullOrEmpty(transferToken.Token))
                                {
                                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                                    {
                                        LA_Error.IsVisible = true;
                                        LA_Error.Text = "خطای سیستمی : دوباره تلاش کنید";
                                        Btn_SubmitIndicator.IsVisible = false;
                                        Btn_SubmitIndicator.IsBusy = false;
                                        Btn_Submit.IsEnabled = true;
                                        LogoutTimer.Start();
                                        Btn_SubmitLabel.IsVisible = true;
                                    });
                                }
                                else
                                {
                                    // On success the button is restored before navigating, so it
                                    // is usable again if the user returns to this page.
                                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                                    {
                                        Btn_SubmitIndicator.IsVisible = false;
                                        Btn_SubmitIndicator.IsBusy = false;
                                        Btn_Submit.IsEnabled = true;
                                        Btn_SubmitLabel.IsVisible = true;
                                        // The recipient name is Name and Family joined with a space.
                                        var Galridex_TransferShebaToken = new Galridex_TransferShebaToken(HesabSourcemodel, shabainfo.Name + " " + shabainfo.Family, ShabaNumber,
                                            Lbl_BankName.Text, long.Parse(PriceEntry.Value.ToString()), karmozd, DescriptionEntry.Text, transferToken, shabainfo, bankImages, transferWage);
                                        // Lbl_BankName.Text and the entries are read here, on the
                                        // main thread. The next page receives the karmozd,
                                        // transferWage and shabainfo already fetched, so it gets
                                        // the values checked above.
                                        await Navigation.PushAsync(Galridex_TransferShebaToken);
                                    });
                                }
                            }
                        }
                    }
                });
                // The worker starts and Submit returns at once. Everything after this happens
                // through the main-thread callbacks queued by the worker.
                thread.Start();
            }
        }
    }
}
