/*
 * Handles the token step of a loan installment payment. SubmitPayment compares the entered
 * one-time token with the expected one, calls the web service to deposit the payment, refreshes
 * the loan's figures, and then replaces this page with a receipt page. Every failure path ends in
 * one of four helpers that show a message and restore the submit button by hiding the busy
 * indicator, enabling the button and showing its label. Those helpers run through MainThread so
 * that control updates happen on the main thread.
 */
namespace SolvoVia.Views.Loan {
	using System;
	using System.Xml.Serialization;
	using Xamarin.Essentials;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	public partial class Galridex_InstallmentPaymentToken : FormsControls.Base.AnimationPage {

		/// <summary>
		/// Runs when the token field is null or empty. It shows the message inline in LA_Error
		/// instead of in an alert.
		/// </summary>
		private async void ShowEmptyTokenError() {
			LA_Error.IsVisible = true;

			LA_Error.Text = "رمز یکبارمصرف را وارد نمایید";

			Btn_SubmitIndicator.IsVisible = false;

			Btn_SubmitIndicator.IsBusy = false;

			Btn_Submit.IsEnabled = true;

			Btn_SubmitLabel.IsVisible = true;
		}

		/// <summary>
		/// Runs when the deposit call returns a reference of zero or less.
		/// </summary>
		private async void ShowTransferError() {
			LA_Error.IsVisible = true;

			LA_Error.Text = "خطای سیستمی انتقال وجه";

			Btn_SubmitIndicator.IsVisible = false;

			Btn_SubmitIndicator.IsBusy = false;

			Btn_Submit.IsEnabled = true;

			Btn_SubmitLabel.IsVisible = true;
		}

		/// <summary>
		/// Runs when the trimmed input does not match the expected token. The page stays open so
		/// the user can retry.
		/// </summary>
		private async void ShowWrongTokenError() {
			LA_Error.IsVisible = true;

			LA_Error.Text = "رمز یکبارمصرف اشتباه است";

			Btn_SubmitIndicator.IsVisible = false;

			Btn_SubmitIndicator.IsBusy = false;

			Btn_Submit.IsEnabled = true;

			Btn_SubmitLabel.IsVisible = true;
		}

		/// <summary>
		/// Restarting LogoutTimer resets its countdown before the alert appears. The button is
		/// restored only after the user closes the alert, because of the await.
		/// </summary>
		private async void ShowSystemError() {
			LogoutTimer.Stop();

			LogoutTimer.Start();

			await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");

			Btn_SubmitIndicator.IsVisible = false;

			Btn_SubmitIndicator.IsBusy = false;

			Btn_Submit.IsEnabled = true;

			Btn_SubmitLabel.IsVisible = true;
		}

		/// <summary>
		/// Loads the XAML and binds each named element to its field. It must run before any helper
		/// touches LA_Error or the submit controls, or those fields are null.
		/// </summary>
		private void __InitComponentRuntime() {
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(Galridex_InstallmentPaymentToken));
			popupnotification = this.FindByName<global::Syncfusion.XForms.PopupLayout.SfPopupLayout>("popupnotification");
			Btn_Home = this.FindByName<global::Syncfusion.XForms.Buttons.SfButton>("Btn_Home");
			Btn_Back = this.FindByName<global::Syncfusion.XForms.Buttons.SfButton>("Btn_Back");
			CurentVamView = this.FindByName<global::Xamarin.Forms.StackLayout>("CurentVamView");
			Btn_Vam = this.FindByName<global::Syncfusion.XForms.Buttons.SfButton>("Btn_Vam");
			LA_Error = this.FindByName<global::Xamarin.Forms.Label>("LA_Error");
			Lbl_Source = this.FindByName<global::Xamarin.Forms.Label>("Lbl_Source");
			Lbl_Price = this.FindByName<global::Xamarin.Forms.Label>("Lbl_Price");
			Lbl_PriceFA = this.FindByName<global::Xamarin.Forms.Label>("Lbl_PriceFA");
			TokenEntry = this.FindByName<global::SolvoVia.Controls.BorderlessEntry>("TokenEntry");
			Btn_Refresh = this.FindByName<global::Syncfusion.XForms.Buttons.SfButton>("Btn_Refresh");
			Btn_Refresh_LB1 = this.FindByName<global::Xamarin.Forms.Label>("Btn_Refresh_LB1");
			Btn_Refresh_LB2 = this.FindByName<global::Xamarin.Forms.Label>("Btn_Refresh_LB2");
			GagTimer = this.FindByName<global::Syncfusion.SfGauge.XForms.SfDigitalGauge>("GagTimer");
			Btn_Submit = this.FindByName<global::Syncfusion.XForms.Buttons.SfButton>("Btn_Submit");
			Btn_SubmitLabel = this.FindByName<global::Xamarin.Forms.Label>("Btn_SubmitLabel");
			Btn_SubmitIndicator = this.FindByName<global::Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator>("Btn_SubmitIndicator");
			Btn_Cancle = this.FindByName<global::Syncfusion.XForms.Buttons.SfButton>("Btn_Cancle");
			LB_Btn_Cancle = this.FindByName<global::Xamarin.Forms.Label>("LB_Btn_Cancle");
		}

		private async void SubmitPayment() {
			try {
				// A whitespace-only entry passes this check, fails the trimmed comparison below,
				// and shows the wrong-token message.
				if (string.IsNullOrEmpty(TokenEntry.Text)) {
					MainThread.BeginInvokeOnMainThread(new Action(ShowEmptyTokenError));
					return;
				}

				// Both sides are trimmed, so an input of " 12345 " matches an expected "12345". A
				// null expected token throws here, and the catch shows the system error.
				if (TransferTokenObject.Token.Trim() == TokenEntry.Text.Trim()) {
					long RefID = 0;

					var WebService = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);

					RefID = WebService.Loan_Financial_Deposit_Document(

						SolvoVia.Helper.Settings.Username,
						SolvoVia.Helper.Settings.Password,
						SolvoVia.Helper.Settings.HashDeviceID,
						(short)HesabSourcemodel.CurrentHesab.HesabType,
						HesabSourcemodel.CurrentHesab.hesabID,
						Price,
						VamDestinationmodel.CurrentVam.VamID,
						"پرداخت قسط از طریق موبایل بانک",
						TransferTokenObject.RequestCode.ToString(),
						TokenEntry.Text.Trim(),
						VamDestinationmodel.CurrentVam.Name,
						0, SolvoVia.Helper.Settings.CustomerCode);

					// A positive reference number is the only sign of success. Zero, the initial
					// value, or a negative value counts as a failed transfer.
					if (RefID > 0) {
						var EffectingUpdateCurentVamInfo = WebService.LoanDetails(
							SolvoVia.Helper.Settings.Username,
							SolvoVia.Helper.Settings.Password,
							SolvoVia.Helper.Settings.HashDeviceID,
							VamDestinationmodel.CurrentVam.VamID,
							LoanCostumerCode);

						VamDestinationmodel.CurrentVam.Berozresani = DateTime.Now;
						VamDestinationmodel.CurrentVam.GhestCount = EffectingUpdateCurentVamInfo.fldGhestNO;
						VamDestinationmodel.CurrentVam.MablaghMoavagh = EffectingUpdateCurentVamInfo.fldDelayedPrice;
						VamDestinationmodel.CurrentVam.Mandeh = EffectingUpdateCurentVamInfo.fldRemaint;
						VamDestinationmodel.CurrentVam.Moavagh = (int)EffectingUpdateCurentVamInfo.fldDelayedGhest;
						// The remaining count is derived from the total and the paid count. For
						// example, 24 installments with 10 paid gives 14.
						VamDestinationmodel.CurrentVam.RemaindGhestCount = EffectingUpdateCurentVamInfo.fldGhestNO - EffectingUpdateCurentVamInfo.fldPaidGhestNO;

						MainThread.BeginInvokeOnMainThread(new Action(
							async () => {
								var reciption = new Galridex_InstallmentPaymentReciption(
									HesabSourcemodel,
									VamDestinationmodel,
									Price,
									DateTime.Now.ToPersianDateString(DateTimeExtension.PersianDateType.ShortDateTime),
									RefID.ToString());

								// Inserting the receipt below this page and then popping leaves
								// the receipt where this page was. Back navigation then skips the
								// token page.
								Navigation.InsertPageBefore(reciption, this);

								await Navigation.PopAsync(true);
							}));
					}
					else {
						MainThread.BeginInvokeOnMainThread(new Action(ShowTransferError));
					}
				}
				else {
					MainThread.BeginInvokeOnMainThread(new Action(ShowWrongTokenError));
				}
			}
			catch {
				MainThread.BeginInvokeOnMainThread(new Action(ShowSystemError));
			}
		}
	}
}
