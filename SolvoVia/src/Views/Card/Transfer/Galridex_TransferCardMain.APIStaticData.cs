// Left out of the build: the first-written submit of Galridex_TransferCardMain through APIStaticData (Postlogin,
// Transaction_VaridCard, RsaBASE64) and Galridex_TransferConfirm (found nowhere). The built submit is Galridex_TransferCardMain.Submit.cs's
// (GalridexWBS).
using SolvoVia.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Card.Transfer
{
    public partial class Galridex_TransferCardMain : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Checks run in order: empty destination, missing amount, short card number, then same
        /// source and destination card. Each check shows its own message and returns before any
        /// control is disabled or any request is made.
        /// </summary>
        async private void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // Whitespace-only text counts as empty.
            if (string.IsNullOrWhiteSpace(CardDestinationEntry.Text))
            {
                LA_Error.IsVisible = true;
                LA_Error.Text = "شماره کارت معتبر نمی باشد";
                return;
            }
            if (PriceEntry.Value == null )
            {
                LA_Error.IsVisible = true;
                LA_Error.Text = "مبلغ وارد شده صحیح نمی باشد";
                return;
            }
            // The card number is normalised through ConvertDigitChar and ToEnglishNumber, with the
            // '-' and '_' characters stripped between them. A masked entry such as
            // 1234-5678-9012-34__ loses its separators and, at 14 characters, fails the next
            // check.
            string CardNumber =  CardDestinationEntry.Text.ConvertDigitChar().Replace("-", "").Replace("_", "").ToEnglishNumber();
            // This is only a lower bound; strings longer than 16 characters pass.
            if(CardNumber.Length<16)
            {
                LA_Error.IsVisible = true;
                LA_Error.Text = "شماره کارت مقصد اشتباه می باشد";
                return;
            }
            // An exact string comparison against the cleaned number.
            if(CardSourcemodel.CurrentCard.CardNumber == CardNumber)
            {
                LA_Error.IsVisible = true;
                LA_Error.Text = "شماره کارت مبدا و مقصد نمی تواند یکسان باشد";
                return;
            }
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            // Postlogin and Transaction_VaridCard are called synchronously on this worker thread.
            // All three outcomes are posted back to the main thread.
            Thread t = new Thread(() =>
            {
                // The access_token from Postlogin goes through RsaBASE64 and is passed, with the
                // cleaned card number and a null second argument, to Transaction_VaridCard.
                var token = APIStaticData.Postlogin();
                var response = APIStaticData.Transaction_VaridCard(CardNumber, null, APIStaticData.RsaBASE64(token.access_token));

                // A null response is reported as a connection failure, and the form is re-enabled
                // for another try.
                if (response == null)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        LogoutTimer.Start();
                        LA_Error.IsVisible = true;
                        LA_Error.Text = "عدم برقراری ارتباط با سامانه لطفا دوباره تلاش کنید";
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                }
                else
                if (response.status)
                {
                    // On success, the controls and timer are restored before navigating. The
                    // confirm page receives the source model, the cleaned card number, the
                    // fullname from the response, the amount as a string, and the description.
                    // PriceEntry and DescriptionEntry are read at the moment this callback runs.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        LA_Error.IsVisible = false;
                        LA_Error.Text = "";
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                       LogoutTimer.Start();
                       Navigation.PushAsync(new Galridex_TransferConfirm(CardSourcemodel,CardNumber,response.result.fullname,PriceEntry.Value.ToString(), DescriptionEntry.Text));
                });
                }
                else
                {
                    // On a false status, only the first entry of response.message is shown.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        LogoutTimer.Start();
                        LA_Error.IsVisible = true;
                        LA_Error.Text = response.message[0];
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                    });
                }


            });
            t.Start();
        }
    }
}
