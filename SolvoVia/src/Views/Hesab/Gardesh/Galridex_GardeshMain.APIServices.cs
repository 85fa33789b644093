// Left out of the build: the first-written Show and PDF handlers of Galridex_GardeshMain. They send
// CommModel.ReqRes requests through APIServices.BusinessLogicServices (found nowhere) and open result and
// PDF-viewer pages found nowhere; the built handlers (.xaml.cs) call ShowTopN, ShowFromToDate, GetTopNPdf and
// GetFromToDatePdf (Galridex_GardeshMain.Show.cs, GalridexWBS).
using SolvoVia.Basemodel;
using SolvoVia.ViewModels;
using CommModel.Response;
using DNTPersianUtils.Core;
using Newtonsoft.Json;
using NodaTime;
using System;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SolvoVia.Models.V2ResponseModels;
using SolvoVia.Request;
using GalridexWBS_Api;
using SolvoVia.Classes;
using SolvoVia.Classes.Actions.General;
using SolvoVia.Classes.Actions.Hesab.Gardesh;
using SolvoVia.Helpers;
using SolvoVia.Models.Application;
using SolvoVia.Models.Barcode;
using SolvoVia.Models.Enums;
using SolvoVia.Models.Hesab.Gardesh;
using SolvoVia.Models.SetRequest;
using Plugin.Settings;

namespace SolvoVia.Views.Hesab.Gardesh
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_GardeshMain : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Fetches the account's latest N turnover rows for the Cmb_TopN choice and opens
        /// Galridex_GardehMainCart with them. It stops LogoutTimer, shows the spinner and disables
        /// Btn_Hesab, then runs the request on a new thread. Every outcome except a lost session
        /// goes back to the main thread and restores those four states. Nothing in this handler
        /// starts LogoutTimer again.
        /// </summary>
        private void Btn_Show_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // Busy state: the spinner is shown and running, Btn_Hesab is disabled and the button
            // label is hidden. Each branch below, except the session-lost one, sets these four
            // back.
            Btn_ShowIndicator.IsVisible = true;
            Btn_ShowIndicator.IsBusy = true;
            Btn_Hesab.IsEnabled = false;
            Btn_ShowLabel.IsVisible = false;
            // The async lambda becomes an async void ThreadStart. The thread therefore ends at the
            // first unfinished await, and the rest of the work continues on a pool thread. An
            // exception escaping the lambda would not reach this handler, so all of the work sits
            // inside the try.
            System.Threading.Thread th = new System.Threading.Thread(async () =>
            {
              try
              {
                // The request carries the current account, the national id held in StaticModels
                // and the chosen TopN text. SelectedItem as string yields null when nothing is
                // picked, and this handler sends that null as it is, unlike the PDF handler, which
                // defaults to 50.
                CommModel.ReqRes.TopNGardeshHesabRequest request = new CommModel.ReqRes.TopNGardeshHesabRequest();
                request.AccountID = model.CurrentHesab.AccountId;
                request.NId = SolvoVia.ViewModels.StaticModels.NationalIdCode;
                request.TopN = Cmb_TopN.SelectedItem as string;

                // The call is started and then awaited; res.Content is expected to hold the JSON
                // body of the reply.
                var GippedData = APIServices.BusinessLogicServices.GetTopNGardeshHesabListAsync(request);
                var res = await GippedData;

                // With Ignore, JSON properties that have no matching member in the response type
                // are skipped instead of failing the parse.
                var jsonSerializeSettings = new Newtonsoft.Json.JsonSerializerSettings
                {
                    MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
                };

                // A null Content makes DeserializeObject throw. A body of JSON null yields null,
                // which then fails on the header check. Both cases end in the catch block with the
                // generic alert.
                var Deserialized = Newtonsoft.Json.JsonConvert.DeserializeObject<CommModel.ReqRes.TopNGardeshHesabResponse>(res.Content, jsonSerializeSettings);

                // There are three outcomes by header. No header means the generic alert. ResStatus
                // true goes on to the session check. Any other status is sorted by ResCode.
                if (Deserialized.ResponseHeader != null)
                {
                    if (Deserialized.ResponseHeader.ResStatus == true)
                    {
                        //بررسی اصلاح کد ملی 
                        if (Deserialized.CheckSessionNId)
                        {
                            // Session still valid: the cart page gets the whole response and the
                            // account id. The busy state is restored only after the push finishes,
                            // so the spinner keeps running through the page transition.
                            MainThread.BeginInvokeOnMainThread(
                                  async () =>
                                  {
                                      Galridex_GardehMainCart fgd = new Galridex_GardehMainCart(Deserialized, model.CurrentHesab.AccountId);
                                      await Navigation.PushAsync(fgd);
                                      Btn_Hesab.IsEnabled = true;
                                      Btn_ShowIndicator.IsVisible = false;
                                      Btn_ShowIndicator.IsBusy = false;
                                      Btn_ShowLabel.IsVisible = true;
                                  });
                        }
                        else
                        {
                            LogoutTimer.Stop();
                            MainThread.BeginInvokeOnMainThread(
                                  async () =>
                                  {
                                      Galridex_LoginPage fg = new Galridex_LoginPage();
                                      // InsertPageBefore puts a new login page under the current
                                      // root, and PopToRootAsync then removes everything above it.
                                      // Example: a stack of [A, GardeshMain] becomes [Login, A,
                                      // GardeshMain], then [Login]. The busy state is not
                                      // restored, because this page leaves the stack.
                                      Navigation.InsertPageBefore(fg, Navigation.NavigationStack[0]);
                                      await Navigation.PopToRootAsync();
                                  });
                        }
                    }
                    else
                    {
                        // For a failed status, a ResCode equal to
                        // NotMatchDataBaseSourceDataWithCount puts the server's long description
                        // into popupnotification. Any other code gets the generic alert. The
                        // date-range handlers test NotMatchDataWithAccountID here instead.
                        if(Deserialized.ResponseHeader.ResCode == Convert.ToInt32(CommModel.Type.EnumClass.ResCode.NotMatchDataBaseSourceDataWithCount))
                        {
                            // The label, the popup and the button states are all set on the main
                            // thread.
                            MainThread.BeginInvokeOnMainThread(
                                  () =>
                                  {
                                      ((Label)this.FindByName<Label>("emptyGardeshMessage")).Text = Deserialized.ResponseHeader.ResLongDesc;
                                      ((Label)this.FindByName<Label>("emptyGardeshMessage")).HorizontalTextAlignment = TextAlignment.Center;
                                      // The popup opens only after its label has been filled, so
                                      // it shows this reply's text.
                                      popupnotification.IsOpen = true;
                                      Btn_Hesab.IsEnabled = true;
                                      Btn_ShowIndicator.IsVisible = false;
                                      Btn_ShowIndicator.IsBusy = false;
                                      Btn_ShowLabel.IsVisible = true;
                                  });
                        }
                        else
                        {
                            MainThread.BeginInvokeOnMainThread(
                                   () =>
                                   {
                                       // DisplayAlert is not awaited, so the controls come back at
                                       // once while the alert is still on screen.
                                       DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                                       Btn_Hesab.IsEnabled = true;
                                       Btn_ShowIndicator.IsVisible = false;
                                       Btn_ShowIndicator.IsBusy = false;
                                       Btn_ShowLabel.IsVisible = true;
                                   });
                        }

                    }
                }
                else
                {
                    // Reached when the reply has no header at all.
                    MainThread.BeginInvokeOnMainThread(
                              () =>
                              {
                                  DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                                  Btn_Hesab.IsEnabled = true;
                                  Btn_ShowIndicator.IsVisible = false;
                                  Btn_ShowIndicator.IsBusy = false;
                                  Btn_ShowLabel.IsVisible = true;
                              });
                }
              }
              catch
              {
                    // A failed request or a null or malformed response ends here with the
                    // generic alert, as in the date-range handler.
                    MainThread.BeginInvokeOnMainThread(
                  () =>
                  {
                      DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                      Btn_Hesab.IsEnabled = true;
                      Btn_ShowIndicator.IsVisible = false;
                      Btn_ShowIndicator.IsBusy = false;
                      Btn_ShowLabel.IsVisible = true;
                  });
              }
            });

            th.Start();
        }
        /// <summary>
        /// Fetches turnover between the two dates in gardeshFromToDateViewModel and opens
        /// Galridex_GardehFromToDayCart with the reply. It follows the same busy pattern as
        /// Btn_Show_Clicked on its own set of controls. The dates are checked before any request is
        /// sent, and the valid-session path has an extra branch on EmailAddress.
        /// </summary>
        private void Btn_ShowFromToDate_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_ShowFromToDateIndicator.IsVisible = true;
            Btn_ShowFromToDateIndicator.IsBusy = true;
            // Here the button itself is disabled, so it stays untappable until a branch enables it
            // again.
            Btn_ShowFromToDate.IsEnabled = false;
            Btn_ShowFromToDateLabel.IsVisible = false;
            // As in the top-N handler, the lambda runs as async void on a new thread. The try
            // covers the date checks, the request and the parse.
            System.Threading.Thread th = new System.Threading.Thread(async () =>
            {
                try
                {
                    // Each date must pass IsPersianDate on its own. If either fails, no request is
                    // sent and the popup shows the fixed date message set further down.
                    bool CheckFromDate = gardeshFromToDateViewModel.FromDate.IsPersianDate();
                    bool CheckToDate = gardeshFromToDateViewModel.ToDate.IsPersianDate();
                    if (CheckFromDate && CheckToDate)
                    {
                        PersianDate PfromDate = gardeshFromToDateViewModel.FromDate;
                        // The start bound sent is the chosen from date at 00:00:00, and the end
                        // bound is the chosen to date at 23:59:59, so both dates' whole days are
                        // included. The PDF request below builds the same two strings and
                        // must stay in step with this.
                        string EnglishDateFrom = PfromDate.ToQuranDate() + "-" + "00:00:00";
                        PersianDate PtoDate = gardeshFromToDateViewModel.ToDate;
                        string EnglishDateTo = PtoDate.ToQuranDate() + "-" + "23:59:59";

                        // Unlike the PDF request, this one also carries the national id from
                        // StaticModels, alongside the account and the two bounds built above.
                        CommModel.ReqRes.GardeshHesabFromToDateRequest request = new CommModel.ReqRes.GardeshHesabFromToDateRequest();
                        request.AccountID = model.CurrentHesab.AccountId;
                        request.NId = SolvoVia.ViewModels.StaticModels.NationalIdCode;
                        request.StartDate = EnglishDateFrom;
                        request.EndDate = EnglishDateTo;

                        // Same call-then-await shape as the top-N handler; res.Content is parsed
                        // below with the same Ignore setting.
                        var GippedData = APIServices.BusinessLogicServices.GetFromToDateHesabGardeshAsync(request);
                        var res = await GippedData;

                        var jsonSerializeSettings = new Newtonsoft.Json.JsonSerializerSettings
                        {
                            MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
                        };

                        // A null Content or a JSON null body ends in the catch block, as in the
                        // top-N handler.
                        var Deserialized = Newtonsoft.Json.JsonConvert.DeserializeObject<CommModel.ReqRes.GardeshHesabFromToDateResponse>(res.Content, jsonSerializeSettings);

                        if (Deserialized.ResponseHeader != null)
                        {
                            // ResStatus true leads to the session check; any other status leads to
                            // the ResCode check.
                            if (Deserialized.ResponseHeader.ResStatus == true)
                            {
                                //بررسی اصلاح کد ملی 
                                if (Deserialized.CheckSessionNId)
                                {

                                    // Both branches open the cart page with the reply and restore
                                    // the busy state after the push. When EmailAddress is null,
                                    // empty or whitespace, the popup is also opened. It shows
                                    // whatever emptyGardeshMessage already holds, because this
                                    // path does not set that label.
                                    if (string.IsNullOrWhiteSpace(Deserialized.EmailAddress))
                                    {
                                        MainThread.BeginInvokeOnMainThread(
                                      async () =>
                                     {
                                         Galridex_GardehFromToDayCart fgd = new Galridex_GardehFromToDayCart(Deserialized);
                                         await Navigation.PushAsync(fgd);
                                         Btn_ShowFromToDate.IsEnabled = true;
                                         Btn_ShowFromToDateIndicator.IsVisible = false;
                                         Btn_ShowFromToDateIndicator.IsBusy = false;
                                         Btn_ShowFromToDateLabel.IsVisible = true;
                                         popupnotification.IsOpen = true;
                                     });
                                    }
                                    else
                                    {
                                        MainThread.BeginInvokeOnMainThread(
                                  async () =>
                                 {
                                     Galridex_GardehFromToDayCart fgd = new Galridex_GardehFromToDayCart(Deserialized);
                                     await Navigation.PushAsync(fgd);
                                     Btn_ShowFromToDate.IsEnabled = true;
                                     Btn_ShowFromToDateIndicator.IsVisible = false;
                                     Btn_ShowFromToDateIndicator.IsBusy = false;
                                     Btn_ShowFromToDateLabel.IsVisible = true;
                                 });
                                    }
                                }
                                else
                                {
                                    // Session lost: the login page becomes the new root and
                                    // everything above it is popped. The timer was already stopped
                                    // when the handler began.
                                    MainThread.BeginInvokeOnMainThread(
                                       async () =>
                                      {
                                          Galridex_LoginPage fg = new Galridex_LoginPage();
                                          Navigation.InsertPageBefore(fg, Navigation.NavigationStack[0]);
                                          await Navigation.PopToRootAsync();
                                      });
                                }
                            }
                            else
                            {
                                // Here the special failure code is NotMatchDataWithAccountID. Its
                                // long description is shown in the popup, and every other code
                                // gets the generic alert.
                                if (Deserialized.ResponseHeader.ResCode == Convert.ToInt32(CommModel.Type.EnumClass.ResCode.NotMatchDataWithAccountID))
                                {
                                    // The label is emptied before the new text is set, then
                                    // aligned, and only then is the popup opened.
                                    MainThread.BeginInvokeOnMainThread(
                                        () =>
                                        {
                                            ((Label)this.FindByName<Label>("emptyGardeshMessage")).Text = "";
                                            ((Label)this.FindByName<Label>("emptyGardeshMessage")).Text = Deserialized.ResponseHeader.ResLongDesc;
                                            ((Label)this.FindByName<Label>("emptyGardeshMessage")).HorizontalTextAlignment = TextAlignment.Center;
                                            popupnotification.IsOpen = true;
                                            Btn_ShowFromToDate.IsEnabled = true;
                                            Btn_ShowFromToDateIndicator.IsVisible = false;
                                            Btn_ShowFromToDateIndicator.IsBusy = false;
                                            Btn_ShowFromToDateLabel.IsVisible = true;
                                        });
                                }
                                else
                                {
                                    // Any other failure code gets the generic alert, not awaited,
                                    // and the busy state is restored at once.
                                    MainThread.BeginInvokeOnMainThread(
                                            () =>
                                            {
                                                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                                                Btn_ShowFromToDate.IsEnabled = true;
                                                Btn_ShowFromToDateIndicator.IsVisible = false;
                                                Btn_ShowFromToDateIndicator.IsBusy = false;
                                                Btn_ShowFromToDateLabel.IsVisible = true;
                                            });
                                }

                            }
                        }
                        else
                        {
                            // The reply has no header: generic alert.
                            MainThread.BeginInvokeOnMainThread(
                                     () =>
                                     {
                                         DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                                         Btn_ShowFromToDate.IsEnabled = true;
                                         Btn_ShowFromToDateIndicator.IsVisible = false;
                                         Btn_ShowFromToDateIndicator.IsBusy = false;
                                         Btn_ShowFromToDateLabel.IsVisible = true;
                                     });
                        }

                    }
                    else
                    {
                        // At least one date failed IsPersianDate. The fixed message goes into
                        // emptyGardeshMessage before popupnotification opens, and the button is
                        // released for another try.
                        MainThread.BeginInvokeOnMainThread(
                                           () =>
                                           {
                                               ((Label)this.FindByName<Label>("emptyGardeshMessage")).Text = "تاریخ سمت راست باید کمتر از چپ باشد.";
                                               ((Label)this.FindByName<Label>("emptyGardeshMessage")).HorizontalTextAlignment = TextAlignment.Center;
                                               popupnotification.IsOpen = true;
                                               Btn_ShowFromToDate.IsEnabled = true;
                                               Btn_ShowFromToDateIndicator.IsVisible = false;
                                               Btn_ShowFromToDateIndicator.IsBusy = false;
                                               Btn_ShowFromToDateLabel.IsVisible = true;
                                           });
                    }

                }
                catch
                {
                    // Any exception in the checks, the request or the parse lands here, and the
                    // text shown does not tell these causes apart.
                    MainThread.BeginInvokeOnMainThread(
                  () =>
                  {
                      DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                      Btn_ShowFromToDate.IsEnabled = true;
                      Btn_ShowFromToDateIndicator.IsVisible = false;
                      Btn_ShowFromToDateIndicator.IsBusy = false;
                      Btn_ShowFromToDateLabel.IsVisible = true;
                  });
                }
            });

            th.Start();
        }

        /// <summary>
        /// Requests a PDF of the turnover between the two chosen dates and shows it in
        /// Galridex_FormToDatePDFViewer as a modal page. The method is marked async but has no
        /// await of its own, so it returns as soon as the worker thread starts. The flow mirrors
        /// Btn_ShowFromToDate_Clicked, using the GetPdf set of controls.
        /// </summary>
        private async void Btn_ShowFromToDateGetPdf_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_ShowFromToDateGetPdfIndicator.IsVisible = true;
            Btn_ShowFromToDateGetPdfIndicator.IsBusy = true;
            // Busy state for the date PDF button: spinner on, button disabled, label hidden. Every
            // branch except the session-lost one restores these.
            Btn_ShowFromToDateGetPdf.IsEnabled = false;
            Btn_ShowFromToDateGetPdfLabel.IsVisible = false;
            System.Threading.Thread th = new System.Threading.Thread(async () =>
            {
                try
                {
                    // Same two IsPersianDate checks as the show handler; a failing date skips the
                    // request and shows the fixed date message.
                    bool CheckFromDate = gardeshFromToDateViewModel.FromDate.IsPersianDate();
                    bool CheckToDate = gardeshFromToDateViewModel.ToDate.IsPersianDate();
                    if (CheckFromDate && CheckToDate)
                    {
                        PersianDate PfromDate = gardeshFromToDateViewModel.FromDate;
                        // This must match the bounds used in Btn_ShowFromToDate_Clicked: from date
                        // at 00:00:00, and to date at 23:59:59.
                        string EnglishDateFrom = PfromDate.ToQuranDate() + "-" + "00:00:00";
                        PersianDate PtoDate = gardeshFromToDateViewModel.ToDate;
                        string EnglishDateTo = PtoDate.ToQuranDate() + "-" + "23:59:59";


                        // The PDF request carries only the account and the two bounds; no national
                        // id is set on it.
                        CommModel.ReqRes.GardeshListFromToDateDownloadPdfRequest Request = new CommModel.ReqRes.GardeshListFromToDateDownloadPdfRequest();
                        Request.AccountID = model.CurrentHesab.AccountId;
                        Request.StartDate = EnglishDateFrom;
                        Request.EndDate = EnglishDateTo;

                        // Awaited in one step; the result's Content holds the JSON reply that is
                        // parsed next.
                        var GippedData = await APIServices.BusinessLogicServices.GetFromToDateGardeshListPdfAsync(Request);

                        var jsonSerializeSettings = new Newtonsoft.Json.JsonSerializerSettings
                        {
                            MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
                        };


                        // A null Content, or a JSON null body, fails here or at the header check
                        // and ends in the catch block.
                        CommModel.ReqRes.GardeshListFromToDateDownloadPdfResponse Response = Newtonsoft.Json.JsonConvert.DeserializeObject<CommModel.ReqRes.GardeshListFromToDateDownloadPdfResponse>(GippedData.Content, jsonSerializeSettings);

                        if (Response.ResponseHeader != null)
                        {
                            // ResStatus true leads to the session check; any other status leads to
                            // the ResCode check.
                            if (Response.ResponseHeader.ResStatus == true)
                            {
                                //بررسی اصلاح کد ملی 
                                if (Response.CheckSessionNId)
                                {
                                    // Valid session: the viewer is pushed modally with animation,
                                    // and the busy state comes back only after the push completes.
                                    MainThread.BeginInvokeOnMainThread(
                                 async () =>
                                 {
                                     Galridex_FormToDatePDFViewer fg = new Galridex_FormToDatePDFViewer(Response);
                                     await Navigation.PushModalAsync(fg, true);
                                     Btn_ShowFromToDateGetPdf.IsEnabled = true;
                                     Btn_ShowFromToDateGetPdfIndicator.IsVisible = false;
                                     Btn_ShowFromToDateGetPdfIndicator.IsBusy = false;
                                     Btn_ShowFromToDateGetPdfLabel.IsVisible = true;
                                 });
                                }
                                else
                                {
                                    // Session lost: the timer is stopped again, then a new login
                                    // page is placed under the root and everything above it is
                                    // popped. The busy state is therefore not restored.
                                    LogoutTimer.Stop();
                                    MainThread.BeginInvokeOnMainThread(
                                      async () =>
                                     {
                                         Galridex_LoginPage fg = new Galridex_LoginPage();
                                         Navigation.InsertPageBefore(fg, Navigation.NavigationStack[0]);
                                         await Navigation.PopToRootAsync();
                                     });
                                }
                            }
                            else
                            {
                                // Same as the date-range show handler: NotMatchDataWithAccountID
                                // shows the server's long description, and any other code gets the
                                // generic alert.
                                if (Response.ResponseHeader.ResCode == Convert.ToInt32(CommModel.Type.EnumClass.ResCode.NotMatchDataWithAccountID))
                                {
                                    MainThread.BeginInvokeOnMainThread(
                                         () =>
                                         {
                                             ((Label)this.FindByName<Label>("emptyGardeshMessage")).Text = "";
                                             ((Label)this.FindByName<Label>("emptyGardeshMessage")).Text = Response.ResponseHeader.ResLongDesc;
                                             ((Label)this.FindByName<Label>("emptyGardeshMessage")).HorizontalTextAlignment = TextAlignment.Center;
                                             popupnotification.IsOpen = true;
                                             Btn_ShowFromToDateGetPdf.IsEnabled = true;
                                             Btn_ShowFromToDateGetPdfIndicator.IsVisible = false;
                                             Btn_ShowFromToDateGetPdfIndicator.IsBusy = false;
                                             Btn_ShowFromToDateGetPdfLabel.IsVisible = true;
                                         });
                                }
                                else
                                {
                                    MainThread.BeginInvokeOnMainThread(
                                            () =>
                                            {
                                                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                                                Btn_ShowFromToDateGetPdf.IsEnabled = true;
                                                Btn_ShowFromToDateGetPdfIndicator.IsVisible = false;
                                                Btn_ShowFromToDateGetPdfIndicator.IsBusy = false;
                                                Btn_ShowFromToDateGetPdfLabel.IsVisible = true;
                                            });
                                }

                            }
                        }
                        else
                        {
                            // The reply has no header: generic alert, with the busy state
                            // restored.
                            MainThread.BeginInvokeOnMainThread(
                                      () =>
                                      {
                                          DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                                          Btn_ShowFromToDateGetPdf.IsEnabled = true;
                                          Btn_ShowFromToDateGetPdfIndicator.IsVisible = false;
                                          Btn_ShowFromToDateGetPdfIndicator.IsBusy = false;
                                          Btn_ShowFromToDateGetPdfLabel.IsVisible = true;
                                      });
                        }

                    }
                    else
                    {
                        // Invalid date: the fixed message goes into the popup and the button is
                        // released.
                        MainThread.BeginInvokeOnMainThread(
                                           () =>
                                           {
                                               ((Label)this.FindByName<Label>("emptyGardeshMessage")).Text = "تاریخ سمت راست باید کمتر از چپ باشد.";
                                               ((Label)this.FindByName<Label>("emptyGardeshMessage")).HorizontalTextAlignment = TextAlignment.Center;
                                               popupnotification.IsOpen = true;
                                               Btn_ShowFromToDateGetPdf.IsEnabled = true;
                                               Btn_ShowFromToDateGetPdfIndicator.IsVisible = false;
                                               Btn_ShowFromToDateGetPdfIndicator.IsBusy = false;
                                               Btn_ShowFromToDateGetPdfLabel.IsVisible = true;
                                           });
                    }

                }
                catch
                {
                    // Any exception in the checks, the request or the parse gets the same generic
                    // alert and releases the button.
                    MainThread.BeginInvokeOnMainThread(
                  () =>
                  {
                      DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                      Btn_ShowFromToDateGetPdf.IsEnabled = true;
                      Btn_ShowFromToDateGetPdfIndicator.IsVisible = false;
                      Btn_ShowFromToDateGetPdfIndicator.IsBusy = false;
                      Btn_ShowFromToDateGetPdfLabel.IsVisible = true;
                  });
                }
            });

            th.Start();
        }


        /// <summary>
        /// Requests a PDF of the latest N rows and shows it in Galridex_TopNDatePDFViewer as a
        /// modal page. Unlike Btn_Show_Clicked, it never sends the combo's text raw: the count is
        /// first defaulted and then clamped to the range 50 to 300. Like the other PDF handler, it
        /// returns once the worker thread starts.
        /// </summary>
        private async void Btn_ShowTopNGetPdf_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_ShowTopNGetPdfIndicator.IsVisible = true;
            Btn_ShowTopNGetPdfIndicator.IsBusy = true;
            // Busy state for the top-N PDF button: spinner on, button disabled, label hidden.
            // Every branch except the session-lost one restores these.
            Btn_ShowTopNGetPdf.IsEnabled = false;
            Btn_ShowTopNGetPdfLabel.IsVisible = false;
            System.Threading.Thread th = new System.Threading.Thread(async () =>
            {
                try
                {
                    // _TopN starts as "0", but both branches below overwrite it. With nothing
                    // picked in Cmb_TopN, the count defaults to "50".
                    string _TopN = "0";
                    int _EdgeMinimum = 50;
                    int _EdgeMaximum = 300;
                    if (Cmb_TopN.SelectedItem as string != null)
                    {
                        _TopN = Cmb_TopN.SelectedItem as string;
                    }
                    else
                    {
                        _TopN = "50";
                    }

                    // Clamps the count to 50..300, leaving 50 itself unchanged. For example, "20"
                    // becomes "50", "100" stays "100" and "500" becomes "300". Text that is not a
                    // whole number makes Convert.ToInt32 throw a FormatException, which ends in
                    // the catch block.
                    if (Convert.ToInt32(_TopN) <= _EdgeMinimum)
                    {
                        _TopN = _EdgeMinimum.ToString();
                    }
                    if (Convert.ToInt32(_TopN) > _EdgeMaximum)
                    {
                        _TopN = _EdgeMaximum.ToString();
                    }


                    // Only the account and the clamped count are sent; no national id is set.
                    CommModel.ReqRes.TopNGardeshHesabDownloadPdfRequest Request = new CommModel.ReqRes.TopNGardeshHesabDownloadPdfRequest();
                    Request.AccountID = model.CurrentHesab.AccountId;
                    Request.TopN = _TopN;

                    var GippedData = await APIServices.BusinessLogicServices.GetTopNGardeshHesabPdfAsync(Request);

                    var jsonSerializeSettings = new Newtonsoft.Json.JsonSerializerSettings
                    {
                        MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
                    };


                    // Parsed with the same Ignore setting; a null or JSON-null reply ends in the
                    // catch block.
                    CommModel.ReqRes.TopNGardeshHesabDownloadPdfResponse Response = Newtonsoft.Json.JsonConvert.DeserializeObject<CommModel.ReqRes.TopNGardeshHesabDownloadPdfResponse>(GippedData.Content, jsonSerializeSettings);


                    if (Response.ResponseHeader != null)
                    {
                        if (Response.ResponseHeader.ResStatus == true)
                        {
                            //بررسی اصلاح کد ملی 
                            if (Response.CheckSessionNId)
                            {
                                // Valid session: the viewer opens modally with animation, and the
                                // busy state is restored after the push.
                                MainThread.BeginInvokeOnMainThread(
                             async () =>
                             {
                                 Galridex_TopNDatePDFViewer fg = new Galridex_TopNDatePDFViewer(Response);
                                 await Navigation.PushModalAsync(fg, true);
                                 Btn_ShowTopNGetPdf.IsEnabled = true;
                                 Btn_ShowTopNGetPdfIndicator.IsVisible = false;
                                 Btn_ShowTopNGetPdfIndicator.IsBusy = false;
                                 Btn_ShowTopNGetPdfLabel.IsVisible = true;
                             });
                            }
                            else
                            {
                                // Session lost: the handler returns to a new root login page as
                                // the other handlers do, and leaves the busy state as it is.
                                LogoutTimer.Stop();
                                MainThread.BeginInvokeOnMainThread(
                                  async () =>
                                 {
                                     Galridex_LoginPage fg = new Galridex_LoginPage();
                                     Navigation.InsertPageBefore(fg, Navigation.NavigationStack[0]);
                                     await Navigation.PopToRootAsync();
                                 });
                            }
                        }
                        else
                        {
                            // Uses the same special code as the top-N show handler,
                            // NotMatchDataBaseSourceDataWithCount, rather than the account code
                            // that the date-range handlers test.
                            if (Response.ResponseHeader.ResCode == Convert.ToInt32(CommModel.Type.EnumClass.ResCode.NotMatchDataBaseSourceDataWithCount))
                            {
                                MainThread.BeginInvokeOnMainThread(
                                     () =>
                                     {
                                         ((Label)this.FindByName<Label>("emptyGardeshMessage")).Text = Response.ResponseHeader.ResLongDesc;
                                         ((Label)this.FindByName<Label>("emptyGardeshMessage")).HorizontalTextAlignment = TextAlignment.Center;
                                         popupnotification.IsOpen = true;
                                         Btn_ShowTopNGetPdf.IsEnabled = true;
                                         Btn_ShowTopNGetPdfIndicator.IsVisible = false;
                                         Btn_ShowTopNGetPdfIndicator.IsBusy = false;
                                         Btn_ShowTopNGetPdfLabel.IsVisible = true;
                                     });
                            }
                            else
                            {
                                // Other failure codes get the generic alert, which is not awaited.
                                MainThread.BeginInvokeOnMainThread(
                                        () =>
                                        {
                                            DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                                            Btn_ShowTopNGetPdf.IsEnabled = true;
                                            Btn_ShowTopNGetPdfIndicator.IsVisible = false;
                                            Btn_ShowTopNGetPdfIndicator.IsBusy = false;
                                            Btn_ShowTopNGetPdfLabel.IsVisible = true;
                                        });
                            }

                        }
                    }
                    else
                    {
                        MainThread.BeginInvokeOnMainThread(
                                  () =>
                                  {
                                      DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                                      Btn_ShowTopNGetPdf.IsEnabled = true;
                                      Btn_ShowTopNGetPdfIndicator.IsVisible = false;
                                      Btn_ShowTopNGetPdfIndicator.IsBusy = false;
                                      Btn_ShowTopNGetPdfLabel.IsVisible = true;
                                  });
                    }
                }
                catch
                {
                    // Any exception, including a FormatException from the clamp, shows the generic
                    // alert and releases the button.
                    MainThread.BeginInvokeOnMainThread(
                      () =>
                      {
                          DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                          Btn_ShowTopNGetPdf.IsEnabled = true;
                          Btn_ShowTopNGetPdfIndicator.IsVisible = false;
                          Btn_ShowTopNGetPdfIndicator.IsBusy = false;
                          Btn_ShowTopNGetPdfLabel.IsVisible = true;
                      });
                }
            });

            th.Start();
        }
    }
}
