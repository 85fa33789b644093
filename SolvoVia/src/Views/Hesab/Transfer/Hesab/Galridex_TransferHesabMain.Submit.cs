/*
 * Checks a transfer between accounts against a remote web service and, when every check passes,
 * opens the token page with the returned transfer token. The constructor stores the source-account
 * view model and starts a logout timer. SubmitTransfer makes blocking service calls in a fixed
 * order: destination lookup, source status, withdrawable amount, daily limit, then token request.
 * The first failed check stops the chain. Every UI change is posted to the main thread, and every
 * exit path hides the busy indicator and re-enables the submit button.
 */
using System;
using RestSharp;
using FormsControls.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Transfer.Hesab
{
	public partial class Galridex_TransferHesabMain : AnimationPage
	{
		public Galridex_TransferHesabMain(ViewModels.HesabSourceViewModel hesabSourceModel)
		{
			// InitializeComponent must run first so the XAML-declared controls exist before
			// anything else touches them.
			InitializeComponent();
			HesabSourcemodel = hesabSourceModel;
			 // System.Timers.Timer reads Interval in milliseconds and raises Elapsed on a
			 // thread-pool thread, not on the UI thread.
			 LogoutTimer = new System.Timers.Timer();
            LogoutTimer.Interval = Config.LogoutTimer;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Start();
		}

		/// <summary>
		/// Btn_Submit_Clicked runs this on its own thread once its checks pass: the destination,
		/// the source account's status, the withdrawable amount and the daily limit are checked,
		/// then a transfer code is requested and the token page is opened.
		/// </summary>
		private void SubmitTransfer()
		{
			long hesabid = HesabSourcemodel.CurrentHesab.hesabID;
			{
				try
				{
					// A new service client is built for each submission from the configured
					// credentials and URL.
					GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword,Config.WbsUrl);
					// The destination text is parsed with the English US culture, so "12345"
					// becomes 12345; empty or non-numeric text throws, and the catch block shows
					// the generic system error.
					var customer =  galridexWBS.GeCustomerByHesabID(SolvoVia.Helper.Settings.Username,
					SolvoVia.Helper.Settings.Password,
					SolvoVia.Helper.Settings.HashDeviceID,
										long.Parse(HesabDestinationEntry.Text, englishUSCulture));
					if(customer.IsValid)
					{

					
						var RHesabStatus =galridexWBS.GetHesabStatus(SolvoVia.Helper.Settings.Username,
					SolvoVia.Helper.Settings.Password,
					SolvoVia.Helper.Settings.HashDeviceID,hesabid);
						// Only status code 1 lets the transfer continue; any other code shows the
						// service's status name inside the error text.
						if(RHesabStatus.fldHesabStatusCode != 1)
					{
						 // Controls may only be changed on the UI thread, so each error path posts
						 // its changes there and then returns to end the background work.
						 MainThread.BeginInvokeOnMainThread(() =>
					 {
						  LA_Error.IsVisible= true;
						 LA_Error.Text =" انقال به حساب به علت "+RHesabStatus.fldHesabStatusName+" مقدور نمی باشد ";
					 Btn_SubmitIndicator.IsVisible = false;
					Btn_SubmitIndicator.IsBusy = false;
					Btn_Submit.IsEnabled = true;
					Btn_SubmitLabel.IsVisible = true;
						 });
							 return;
					}
					else
					{

					
					
					var amount_To_Be_Bwithdrawn = galridexWBS.Amount_To_Be_Bwithdrawn(SolvoVia.Helper.Settings.Username,
					SolvoVia.Helper.Settings.Password,
					SolvoVia.Helper.Settings.HashDeviceID,
					HesabSourcemodel.CurrentHesab.hesabID,HesabSourcemodel.CurrentHesab.HesabType);
					// An inactive result is reported to the user as a blocked account.
					if(!amount_To_Be_Bwithdrawn.Active)
					{
						 MainThread.BeginInvokeOnMainThread(() =>
					 {
						  LA_Error.IsVisible= true;
						 LA_Error.Text ="حساب شما مسدود می باشد";
					Btn_SubmitIndicator.IsVisible = false;
					Btn_SubmitIndicator.IsBusy = false;
					Btn_Submit.IsEnabled = true;
					Btn_SubmitLabel.IsVisible = true;
						 });
						 return;
					}
					// Zero or negative amounts stop here. If Value's text is not a whole number,
					// Int64.Parse throws and the catch block handles it.
					if(Int64.Parse(PriceEntry.Value.ToString()) < 1)
					{
						MainThread.BeginInvokeOnMainThread(async () =>
					 {
						 LA_Error.IsVisible= true;
						 LA_Error.Text ="حداقل مبلغ باید 1  ریال باشد ";
					Btn_SubmitIndicator.IsVisible = false;
					Btn_SubmitIndicator.IsBusy = false;
					Btn_Submit.IsEnabled = true;
					Btn_SubmitLabel.IsVisible = true;
						 });
						 return;
					}
					// For example, 50000 requested against 40000 withdrawable is rejected, while
					// an amount equal to AmountWithdrawn passes.
					if (Int64.Parse(PriceEntry.Value.ToString()) > amount_To_Be_Bwithdrawn.AmountWithdrawn)
					{
						MainThread.BeginInvokeOnMainThread(async () =>
					 {
						 LA_Error.IsVisible= true;
						 LA_Error.Text ="موجودی حساب شما کافی نیست";
					Btn_SubmitIndicator.IsVisible = false;
					Btn_SubmitIndicator.IsBusy = false;
					Btn_Submit.IsEnabled = true;
					Btn_SubmitLabel.IsVisible = true;
						 });
						 return;
					}
					// The daily cap is checked by the service using the customer code and the
					// requested amount; false means the amount is over the cap.
					if (!galridexWBS.CheckMaxTransferForHesabToday(SolvoVia.Helper.Settings.Username,
					SolvoVia.Helper.Settings.Password,
					SolvoVia.Helper.Settings.HashDeviceID,
					HesabSourcemodel.CurrentHesab.hesabID, (short)HesabSourcemodel.CurrentHesab.HesabType,
												Int64.Parse(PriceEntry.Value.ToString()), SolvoVia.Helper.Settings.CustomerCode))
					{
						 MainThread.BeginInvokeOnMainThread(() =>
					 {
						 LA_Error.IsVisible= true;
						 LA_Error.Text ="مبلغ درخواستی انتقال از سقف روزانه شما بیشتر است";
					Btn_SubmitIndicator.IsVisible = false;
					Btn_SubmitIndicator.IsBusy = false;
					Btn_Submit.IsEnabled = true;
					Btn_SubmitLabel.IsVisible = true;
						 });
						 return;
					}
					// The source id is sent as a string and the destination as the raw entry text;
					// the remaining flag, GUIDs and empty string are passed as they stand.
					var transferToken =galridexWBS.GetTransferToken(SolvoVia.Helper.Settings.Username,
					SolvoVia.Helper.Settings.Password,
					SolvoVia.Helper.Settings.HashDeviceID,
										HesabSourcemodel.CurrentHesab.hesabID.ToString(),
										(short)HesabSourcemodel.CurrentHesab.HesabType,
										long.Parse(PriceEntry.Value.ToString()), HesabDestinationEntry.Text,false,
										Guid.Empty, Guid.Parse("41f0a68e-6457-4c18-a1f5-f1feef67645f"), "");
					// A null or empty token counts as a failed request, so no page is opened.
					if (string.IsNullOrEmpty(transferToken.Token))
					{
						MainThread.BeginInvokeOnMainThread(async () =>
					 {
						 LA_Error.IsVisible= true;
						 LA_Error.Text ="خطای سیستمی : دوباره تلاش کنید";
					Btn_SubmitIndicator.IsVisible = false;
					Btn_SubmitIndicator.IsBusy = false;
					Btn_Submit.IsEnabled = true;
					Btn_SubmitLabel.IsVisible = true;
						 });
						 return;
					}

					// The button is reset before the push, so it is usable again if the user comes
					// back to this page.
					MainThread.BeginInvokeOnMainThread(async () =>
					 {

					Btn_SubmitIndicator.IsVisible = false;
					Btn_SubmitIndicator.IsBusy = false;
					Btn_Submit.IsEnabled = true;
					Btn_SubmitLabel.IsVisible = true;
						// The customer name from the destination lookup and the token move on to
						// the token page.
						Galridex_TransferHesabToken galridex_TransferHesabToken = new Galridex_TransferHesabToken(HesabSourcemodel,
					customer.CustomerName,Int64.Parse(HesabDestinationEntry.Text,englishUSCulture),Int64.Parse(PriceEntry.Value.ToString()),DescriptionEntry.Text,transferToken);
					await Navigation.PushAsync(galridex_TransferHesabToken, true);
					 });


					
				}
			}
					else
					{
						 // Reached when the service does not mark the destination customer as
						 // valid.
						 MainThread.BeginInvokeOnMainThread(async () =>
					 {
						 LA_Error.IsVisible= true;
						 LA_Error.Text ="شماره حساب وارد شده صحیح نمی باشد";
					Btn_SubmitIndicator.IsVisible = false;
					Btn_SubmitIndicator.IsBusy = false;
					Btn_Submit.IsEnabled = true;
					Btn_SubmitLabel.IsVisible = true;
						 });
						 return;
					}
				}
				catch
				{
					
						 // Any exception from parsing or from a service call ends up here;
						 // stopping and restarting the logout timer restarts its countdown before
						 // the error is shown.
						 MainThread.BeginInvokeOnMainThread(async () =>
					 {
						 
											LogoutTimer.Stop();
								LogoutTimer.Start();
												LA_Error.IsVisible= true;
						 LA_Error.Text ="خطای سیستمی لطفا دوباره تلاش کنید";
					Btn_SubmitIndicator.IsVisible = false;
					Btn_SubmitIndicator.IsBusy = false;
					Btn_Submit.IsEnabled = true;
					Btn_SubmitLabel.IsVisible = true;
						 });
				}
			};


		}
	}
}
