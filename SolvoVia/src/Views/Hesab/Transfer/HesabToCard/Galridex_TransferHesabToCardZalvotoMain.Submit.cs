/*
 * Handles the submit tap on a transfer from the current account ("hesab") to a bank card: it
 * checks the form locally, then runs a chain of web-service checks on a background thread and, if
 * all of them pass, opens the token page. The checks must run in this order because the card-owner
 * lookup supplies the wage (`TotalWage`) that the balance check and the daily-cap check both add
 * to the amount. The whole chain shares one `GalridexWBS` client, the credentials in `Settings`
 * and the account in `HesabSourcemodel.CurrentHesab`. Each failure shows a message in `LA_Error`
 * and returns the submit button to its idle state on the main thread.
 */
using System;
using SolvoVia.Controls;
using SolvoVia.Helper;
using FormsControls.Base;
using Newtonsoft.Json;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Transfer.HesabToCard
{
    public partial class Galridex_TransferHesabToCardZalvotoMain : AnimationPage
    {
        private async void Btn_Submit_OnClicked(object sender, EventArgs e)
        {
            // The logout timer is stopped first, before any validation runs.
            LogoutTimer.Stop();
            // An empty or whitespace-only card entry is rejected here, so the normalisation below
            // never works on a null text.
            if (string.IsNullOrWhiteSpace(CardDestinationEntry.Text))
            {
                LA_Error.IsVisible = true;
                LA_Error.Text = "شماره کارت مقصد اشتباه می باشد";
            }
            else
            {
                // Converts the digits, strips the mask characters and converts to English digits,
                // so "6037-9912-3456-7890" becomes "6037991234567890", which is 16 characters
                // long.
                var CardNumber = CardDestinationEntry.Text.ConvertDigitChar().Replace("-", "")
                    .Replace("_", "").ToEnglishNumber();
                // Only lengths under 16 are rejected; a longer string is passed on to the service
                // unchanged.
                if (CardNumber.Length < 16)
                {
                    LA_Error.IsVisible = true;
                    LA_Error.Text = "شماره کارت مقصد اشتباه می باشد";
                }

                else if (PriceEntry.Value == null)
                {
                    // A null value means no amount was entered at all.
                    LA_Error.IsVisible = true;
                    LA_Error.Text = "مبلغ وارد شده صحیح نمی باشد";
                }
                else if (Int64.Parse(PriceEntry.Value.ToString()) < 10000)
                {
                    // The amount is read by parsing its string form, so 9999 is rejected here and
                    // 10000 passes this local check.
                    LA_Error.IsVisible = true;
                    LA_Error.Text = " حداقل مبلغ وارد شده 10000  ریال می باشد ";
                }
                else if (string.IsNullOrEmpty(DescriptionEntry.Text))
                {
                    // `IsNullOrEmpty` is used here, so a description made only of spaces still
                    // passes.
                    LA_Error.IsVisible = true;
                    LA_Error.Text = "وارد کردن شرح اجباری است";
                }
                else
                {
                    // One client is built here, and every service call inside the thread below
                    // goes through it.
                    var Galridex_WbsZalvotoNational =
                        new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);

                    // Shows the busy indicator and locks the button; every outcome below, success
                    // included, sets these same four properties back.
                    Btn_SubmitIndicator.IsVisible = true;
                    Btn_SubmitIndicator.IsBusy = true;
                    Btn_Submit.IsEnabled = false;
                    Btn_SubmitLabel.IsVisible = false;

                    // The service calls run on a separate thread so they do not run on the UI
                    // thread; every control change inside is posted back with
                    // `MainThread.BeginInvokeOnMainThread`.
                    var thread = new System.Threading.Thread(async () =>
                    {
                        // A single try covers all service calls, so an exception from any of them
                        // ends in the generic system-error message.
                        try
                        {
                        // The card-owner lookup gets the amount as well as the card number, and
                        // its response supplies `cardHolderName` and `TotalWage`, which later
                        // steps use.
                        var BankCardInfo_Response =
                            Galridex_WbsZalvotoNational.ZalvotoNovinCard_CardOwner(
                                SolvoVia.Helper.Settings.Username,
                                SolvoVia.Helper.Settings.Password,
                                SolvoVia.Helper.Settings.HashDeviceID, CardNumber,
                                Int64.Parse(PriceEntry.Value.ToString()));

                        if (BankCardInfo_Response.IsCorrect == false)
                        {
                            // The service rejected the card, so no account call is made and the
                            // button is restored.
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                LA_Error.IsVisible = true;
                                LA_Error.Text = "شماره کارت  درست نیست";
                                Btn_SubmitIndicator.IsVisible = false;
                                Btn_SubmitIndicator.IsBusy = false;
                                Btn_Submit.IsEnabled = true;
                                Btn_SubmitLabel.IsVisible = true;
                            });
                        }

                        else
                        {
                            // Fetches the active flag and the withdrawable amount for the current
                            // account, using its id and type.
                            Amount_To_Be_Bwithdrawn AmountToBeWithdrawnResponse =
                                Galridex_WbsZalvotoNational.Amount_To_Be_Bwithdrawn(
                                    SolvoVia.Helper.Settings.Username,
                                    SolvoVia.Helper.Settings.Password,
                                    SolvoVia.Helper.Settings.HashDeviceID,
                                    HesabSourcemodel.CurrentHesab.hesabID, HesabSourcemodel.CurrentHesab.HesabType);

                            if (!AmountToBeWithdrawnResponse.Active)
                            {
                                // An inactive account stops the flow with the blocked-account
                                // message.
                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    LA_Error.IsVisible = true;
                                    LA_Error.Text = "حساب شما مسدود می باشد";
                                    Btn_SubmitIndicator.IsVisible = false;
                                    Btn_SubmitIndicator.IsBusy = false;
                                    Btn_Submit.IsEnabled = true;
                                    Btn_SubmitLabel.IsVisible = true;
                                });
                            }
                            else if (Int64.Parse(PriceEntry.Value.ToString()) + BankCardInfo_Response.TotalWage > AmountToBeWithdrawnResponse.AmountWithdrawn)
                            {
                                // The wage is added to the amount before it is compared with
                                // `AmountWithdrawn`: for example, 100000 plus a wage of 5000 gives
                                // 105000, which fails against 100000 withdrawable.
                                MainThread.BeginInvokeOnMainThread(async () =>
                                {
                                    LA_Error.IsVisible = true;
                                    LA_Error.Text = "موجودی حساب شما کافی نیست";
                                    Btn_SubmitIndicator.IsVisible = false;
                                    Btn_SubmitIndicator.IsBusy = false;
                                    Btn_Submit.IsEnabled = true;
                                    Btn_SubmitLabel.IsVisible = true;
                                });
                            }
                            else if (Int64.Parse(PriceEntry.Value.ToString()) < 50000)
                            {
                                // Amounts from 10000 to 49999 pass the local check above but stop
                                // here, after two service calls have already run.
                                MainThread.BeginInvokeOnMainThread(async () =>
                                {
                                    LA_Error.IsVisible = true;
                                    LA_Error.Text = "حداقل مبلغ باید 50000 باشد ";
                                    Btn_SubmitIndicator.IsVisible = false;
                                    Btn_SubmitIndicator.IsBusy = false;
                                    Btn_Submit.IsEnabled = true;
                                    Btn_SubmitLabel.IsVisible = true;
                                });
                            }
                            else if (Galridex_WbsZalvotoNational.ZalvotoNovinCardCheckMaxHesabToCardTransferForToday(
                                    SolvoVia.Helper.Settings.Username,
                                    SolvoVia.Helper.Settings.Password,
                                    SolvoVia.Helper.Settings.HashDeviceID,
                                    HesabSourcemodel.CurrentHesab.hesabID,
                                    Int64.Parse(PriceEntry.Value.ToString()) +
                                    Convert.ToInt64(BankCardInfo_Response.TotalWage)) == false)
                            {
                                // The daily-cap service was given the amount plus the wage; a
                                // false result means the total is over today's limit for the
                                // account.
                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    LA_Error.IsVisible = true;
                                    LA_Error.Text = "مبلغ درخواستی انتقال از سقف روزانه شما بیشتر است";
                                    Btn_SubmitIndicator.IsVisible = false;
                                    Btn_SubmitIndicator.IsBusy = false;
                                    Btn_Submit.IsEnabled = true;
                                    Btn_SubmitLabel.IsVisible = true;
                                });
                            }
                            else
                            {
                                // Requests a transfer token, sending the account id as a string,
                                // the account type cast to short, and the normalised card number.
                                var transferToken = Galridex_WbsZalvotoNational.ZalvotoNovinCard_GetTransferToken(
                                    SolvoVia.Helper.Settings.Username,
                                    SolvoVia.Helper.Settings.Password,
                                    SolvoVia.Helper.Settings.HashDeviceID,
                                    HesabSourcemodel.CurrentHesab.hesabID.ToString(),
                                    (short) HesabSourcemodel.CurrentHesab.HesabType,
                                    Int64.Parse(PriceEntry.Value.ToString()), CardNumber, false, "",
                                    "00000000-0000-0000-0000-000000000000", "");

                                if (string.IsNullOrEmpty(transferToken.Token))
                                {
                                    // A null or empty token counts as failure and shows the
                                    // generic system error.
                                    MainThread.BeginInvokeOnMainThread(() =>
                                    {
                                        LA_Error.IsVisible = true;
                                        LA_Error.Text = "خطای سیستمی : دوباره تلاش کنید";
                                        Btn_SubmitIndicator.IsVisible = false;
                                        Btn_SubmitIndicator.IsBusy = false;
                                        Btn_Submit.IsEnabled = true;
                                        Btn_SubmitLabel.IsVisible = true;
                                    });
                                }
                                else
                                {
                                    // On success the button is restored before navigation, so it
                                    // is idle again if the user comes back to this page.
                                    MainThread.BeginInvokeOnMainThread(async () =>
                                    {
                                        Btn_SubmitIndicator.IsVisible = false;
                                        Btn_SubmitIndicator.IsBusy = false;
                                        Btn_Submit.IsEnabled = true;
                                        Btn_SubmitLabel.IsVisible = true;

                                        // The token page receives everything gathered so far: the
                                        // holder name, card number, amount, wage, description,
                                        // token, the full card response and `bankImages`.
                                        var nextpage = new Galridex_TransferHesabToCardZalvotoToken(HesabSourcemodel,
                                            BankCardInfo_Response.cardHolderName, CardNumber,
                                            Int64.Parse(PriceEntry.Value.ToString()),
                                            BankCardInfo_Response.TotalWage, DescriptionEntry.Text, transferToken,
                                            BankCardInfo_Response, bankImages);
                                        await Navigation.PushAsync(nextpage);
                                    });
                                }
                            }
                        }
                        }
                        catch (Exception)
                        {
                            // Any exception from the service chain, such as a parse or network
                            // failure, shows the same system-error message and restores the
                            // button.
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                LA_Error.IsVisible = true;
                                LA_Error.Text = "خطای سیستمی : دوباره تلاش کنید";
                                Btn_SubmitIndicator.IsVisible = false;
                                Btn_SubmitIndicator.IsBusy = false;
                                Btn_Submit.IsEnabled = true;
                                Btn_SubmitLabel.IsVisible = true;
                            });
                        }
                    });
                    // Starting the thread lets the handler return at once; every result reaches
                    // the UI later through the main-thread callbacks above.
                    thread.Start();
                }
            }
        }
    }
}
