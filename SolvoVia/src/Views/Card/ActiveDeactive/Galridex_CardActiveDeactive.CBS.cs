// Left out of the build: the first-written submit of Galridex_CardActiveDeactive, which fetched a device token
// through Connections.CBSPostRequest (/api/Auth/GetDeviceToken, UoW, finotechAPI) on a thread and blocked the card in
// CardDeactive through the CBS routes /api/Card/DeactiveCustomerCard and /api/Card/BlockCustomerCard (all found
// nowhere). The built submit keeps the reason check and runs OnDeficiencyReportingPageClickedAsync (Galridex_CardActiveDeactive.DeficiencyReporting.cs).
using SolvoVia.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Essentials;

namespace SolvoVia.Views.Card.ActiveDeactive
{
    public partial class Galridex_CardActiveDeactive : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Shows the busy state and stops the session timer, then fetches a device token on a
        /// worker thread and hands the filled headers to CardDeactive.
        /// </summary>
        void Btn_Submit_Clicked(System.Object sender, System.EventArgs e)
        {
            LogoutTimer.Stop();

            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;

          
            System.Threading.Thread thread = new System.Threading.Thread(async delegate ()
            {
                // The serial comes from Application.Current.Properties; the as cast yields null
                // when the stored value is not a string.
                var strSerialNumber = Application.Current.Properties["SymeNexDeviceSerial1"] as string;
                var strHeaders = Connections.Instance.GetHeaders(null, strSerialNumber, Config.BankCode, UoW.User.MobileNumber, true);

                // Form values for the token request: the device serial and the public IP address
                // from Connections.
                Dictionary<string, string> values1 = new Dictionary<string, string>();
                values1.Add("DeviceCode", strSerialNumber);
                values1.Add("IpAddress", Connections.Instance.GetPublicIpAdress());

                // The token request goes to Config.BaseUrl6, while the card routes below use
                // Config.BaseUrl1.
                var resultToken = Connections.Instance.CBSPostRequest(Config.BaseUrl6 + "/api/Auth/GetDeviceToken", values1, strHeaders);

                // The one response text is read through two result types. Data from the Models
                // type becomes the DeviceToken header, and Data from the finotechAPI type becomes
                // DeviceEncPublicKey.
                Models.GenericResultModel DeviceToken = JsonConvert.DeserializeObject<Models.GenericResultModel>(resultToken);

                finotechAPI.GenericResultModel ModelECPub = JsonConvert.DeserializeObject<finotechAPI.GenericResultModel>(resultToken);
                string Ec = ModelECPub.Data.ToString();

                // These headers are added after the token request, for the card call below.
                strHeaders.Add("DeviceEncPublicKey", Ec);
                strHeaders.Add("BankCode", Config.BankCode);
                strHeaders.Add("DeviceToken", DeviceToken.Data.ToString());

                CardDeactive(strHeaders);
            });
            thread.Start();
        }

        /// <summary>
        /// Checks run in order: a reason is chosen, the selected card is in
        /// StaticModels.Cardsource, and its CardStatusKH is "0". Each failed check shows an alert
        /// and puts the submit button back.
        /// </summary>
        async void CardDeactive(WebHeaderCollection header)
        {
            //VALIDATION
            if (Cmb_Reason.SelectedItem == null)
            {
                await DisplayAlert("خطا", "لطفا دلیل مسدودسازی را انتخاب فرمایید", "بستن");
                Btn_Submit.IsEnabled = true;
                Btn_SubmitLabel.IsVisible = true;
                Btn_SubmitIndicator.IsVisible = false;
                Btn_SubmitIndicator.IsBusy = false;
                return;
            }

            // The current card must be one of the loaded cards in StaticModels.Cardsource,
            // otherwise no request is made.
            if (!StaticModels.Cardsource.Contains(CardSourcemodel.CurrentCard))
            {
                await DisplayAlert("خطا", "لطفا حساب مبدا تراکنش را تعیین نمایید", "بستن");
                Btn_Submit.IsEnabled = true;
                Btn_SubmitLabel.IsVisible = true;
                Btn_SubmitIndicator.IsVisible = false;
                Btn_SubmitIndicator.IsBusy = false;
                return;
            }


            // Only status "0" goes on to a service call; any other status brings up the alert at
            // the end saying that the card is active.
            if (CardSourcemodel.CurrentCard.CardStatusKH.Equals("0"))
            {
                // The cardholder-request reason goes to the deactivate route, and every other
                // reason goes to the block route.
                if (CurrentReasonType.Name.Equals("درخواست دارنده کارت"))
                {
                    var Model = new CardDeactiveServiceRequest();
                    // Dashes are stripped, so 1234-5678-9012-3456 is sent as 1234567890123456.
                    Model.CardNo = CardSourcemodel.CurrentCard.CardNumber.Replace("-", "");
                    Model.CoreId = CardSourcemodel.CurrentCard.CoreId;
                    Model.MobileNo = UoW.User.MobileNumber;
                    // CurrentReasonType.Id picks the code: 0 gives "66", 1 gives "71", and any
                    // other Id gives "72".
                    if (CurrentReasonType.Id == 0)
                        Model.BlockReasonTypeId = "66";
                    else if (CurrentReasonType.Id == 1)
                        Model.BlockReasonTypeId = "71";
                    else
                        Model.BlockReasonTypeId = "72";

                    // The request model becomes the form values for the POST.
                    var opar = Connections.Instance.ObjectToDictionary(Model);
                    var result = Connections.Instance.CBSPostRequest(Config.BaseUrl1 + "/api/Card/DeactiveCustomerCard", opar, header);
                    var res = JsonConvert.DeserializeObject<ProcessResult<string>>(result);

                    // ErrorCode 0 is success: the button resets, the success alert shows and the
                    // page closes.
                    if (res.ErrorCode == 0)
                    {
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        await DisplayAlert("موفق", "کارت مورد نظر غیر فعال شده است.", "بستن");
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;

                        // The first ErrorData entry's message is preferred; with no entries the
                        // top-level Message is shown.
                        if (res.ErrorData != null && res.ErrorData.Count != 0)
                            await DisplayAlert("خطا", res.ErrorData[0].Message, "بستن");
                        else
                            await DisplayAlert("خطا", res.Message, "بستن");
                    }
                }
                else
                {
                    var Model2 = new CardBlockServiceRequest();
                    Model2.CardNo = CardSourcemodel.CurrentCard.CardNumber.Replace("-", "");
                    Model2.CoreId = CardSourcemodel.CurrentCard.CoreId;
                    Model2.MobileNo = UoW.User.MobileNumber;
                    // On this route only Id 1 maps to "71"; every other Id, 0 included, sends
                    // "72".
                    if (CurrentReasonType.Id == 1)
                        Model2.BlockReason = "71";
                    else
                        Model2.BlockReason = "72";

                    var opar = Connections.Instance.ObjectToDictionary(Model2);
                    var result = Connections.Instance.CBSPostRequest(Config.BaseUrl1 + "/api/Card/BlockCustomerCard", opar, header);
                    var res = JsonConvert.DeserializeObject<ProcessResult<string>>(result);

                    // Outcome handling matches the deactivate route above.
                    if (res.ErrorCode == 0)
                    {
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        await DisplayAlert("موفق", "کارت مورد نظر غیر فعال شده است.", "بستن");
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        Btn_Submit.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        if (res.ErrorData != null && res.ErrorData.Count != 0)
                            await DisplayAlert("خطا", res.ErrorData[0].Message, "بستن");
                        else
                            await DisplayAlert("خطا", res.Message, "بستن");
                    }
                }
            }
            else
            {
                // A card whose status is not "0" gets this alert and no request is made.
                await DisplayAlert("خطا", "کارت مورد نظر شما فعال است", "بستن");
                Btn_Submit.IsEnabled = true;
                Btn_SubmitLabel.IsVisible = true;
                Btn_SubmitIndicator.IsVisible = false;
                Btn_SubmitIndicator.IsBusy = false;
                return;
            }
        }
    }
}
