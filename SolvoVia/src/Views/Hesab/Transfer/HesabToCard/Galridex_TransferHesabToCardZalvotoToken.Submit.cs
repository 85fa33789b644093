/*
 * Finishes a transfer from the current account to a bank card once the user has entered the
 * one-time token. Checkt validates the entered token, calls the transfer web service and, on
 * success, swaps this page for a receipt page. On every failure it shows an error and restores the
 * submit button so the user can try again. __InitComponentRuntime loads the page's XAML and binds
 * the named controls that Checkt and the rest of the page use.
 */
using System;
using System.Runtime.CompilerServices;

using Syncfusion.XForms.Buttons;

using Xamarin.Forms;
using PanCardView;

using FormsControls.Base;

using DNTPersianUtils.Core;
using SolvoVia.Helper;
using Xamarin.Essentials;
using SolvoVia.ViewModels;
using NodaTime.Text;
using NodaTime;

namespace SolvoVia.Views.Hesab.Transfer.HesabToCard
{
	public partial class Galridex_TransferHesabToCardZalvotoToken : AnimationPage
	{
		/// <summary>
		/// Runs the whole submit flow on the calling thread; any exception inside the try,
		/// including from the blocking web service call, is reported through the catch block.
		/// </summary>
		private async void Checkt()
		{
			try
			{
				// An empty or null entry stops here before the service is contacted, and the busy
				// indicator is hidden again.
				if (string.IsNullOrEmpty(TokenEntry.Text))
				{
					// Control changes are sent to the main thread because Checkt may be running
					// off the UI thread.
					MainThread.BeginInvokeOnMainThread(() =>
					{
						LA_Error.IsVisible = true;
						LA_Error.Text = "رمز یکبارمصرف را وارد نمایید";
						Btn_SubmitIndicator.IsVisible = false;
						Btn_SubmitIndicator.IsBusy = false;
						Btn_Submit.IsEnabled = true;
						Btn_SubmitLabel.IsVisible = true;
					});
					return;
				}

				// Both sides are trimmed before comparing, so a stored "1234 " and an entered "
				// 1234" count as a match; the same trimmed text is also what gets sent to the
				// service.
				if (TransferTokenObject.Token.Trim() == TokenEntry.Text.Trim())
				{
					GalridexWBS WS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
					ShabaTransferRequest t = new ShabaTransferRequest();
					// Sends the source account type and id, the amount, the destination card, the
					// description, the request code and token, the destination name, the total
					// wage and the customer code; the returned reference number drives the next
					// branch.
					var RefID = WS.ZalvotoNovinCard_CardTransferFromHesab(Settings.Username, Settings.Password, Settings.HashDeviceID,
					(short)HesabSourcemodel.CurrentHesab.HesabType, HesabSourcemodel.CurrentHesab.hesabID, Price, _CardNumber,
					 Description, TransferTokenObject.RequestCode.ToString(), TokenEntry.Text.Trim(), DestinationName, _BankCardInfo.TotalWage, Settings.CustomerCode);

					// Only a positive reference number counts as success; zero or a negative value
					// goes to the system-error branch.
					if (RefID > 0)
					{
						MainThread.BeginInvokeOnMainThread(async () =>
						{
							// The receipt gets the same transfer details, plus the current time as
							// a short Persian date-time string and the reference number as text.
							var batchPage = new Galridex_TransferHesabToCardZalvotoReciption(_BankCardInfo, HesabSourcemodel, DestinationName, _CardNumber, BankName,
							 Price, _BankCardInfo.TotalWage, Description, DateTime.Now.ToPersianDateString(DateTimeExtension.PersianDateType.ShortDateTime), RefID.ToString(), bankImages);

							// Inserting the receipt below this page and then popping leaves the
							// receipt on top, so going back from it skips the token page.
							Navigation.InsertPageBefore(batchPage, this);
							await Navigation.PopAsync(true);
						});
					}
					else
					{
						// A non-positive reference number shows an error and makes the submit
						// button usable again, so the same token can be resent.
						MainThread.BeginInvokeOnMainThread(() =>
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
					// A token that does not match shows an error and never calls the service.
					MainThread.BeginInvokeOnMainThread(() =>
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
				// The alert is awaited before the submit button is restored, so the button comes
				// back only after the user closes the dialog.
				MainThread.BeginInvokeOnMainThread(async () =>
				{
					await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
					Btn_SubmitIndicator.IsVisible = false;
					Btn_SubmitIndicator.IsBusy = false;
					Btn_Submit.IsEnabled = true;
					Btn_SubmitLabel.IsVisible = true;
				});
			}
		}
		/// <summary>
		/// LoadFromXaml must run first, because the named elements only exist in the page's name
		/// scope after the XAML has been loaded.
		/// </summary>
		private void __InitComponentRuntime() {
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(Galridex_TransferHesabToCardZalvotoToken));
			// Each field is looked up by the element name in the XAML, so renaming an element
			// there without changing it here leaves the field without the control it should hold.
			popupnotification = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.PopupLayout.SfPopupLayout>(this, "popupnotification");
			Btn_Home = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "Btn_Home");
			Btn_Back = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "Btn_Back");
			CurentHesabView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "CurentHesabView");
			LA_Error = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "LA_Error");
			Lbl_Destination = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Lbl_Destination");
			Lbl_BankName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Lbl_BankName");
			Img_BankImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "Img_BankImage");
			Lbl_DestinationName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Lbl_DestinationName");
			Lbl_Price = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Lbl_Price");
			Lbl_PriceFA = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Lbl_PriceFA");
			Lbl_Karmozd = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Lbl_Karmozd");
			Lbl_Description = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Lbl_Description");
			TokenEntry = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::SolvoVia.Controls.BorderlessEntry>(this, "TokenEntry");
			Btn_Refresh = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "Btn_Refresh");
			Btn_Refresh_LB1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Btn_Refresh_LB1");
			Btn_Refresh_LB2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Btn_Refresh_LB2");
			GagTimer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfGauge.XForms.SfDigitalGauge>(this, "GagTimer");
			Btn_Submit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "Btn_Submit");
			Btn_SubmitLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Btn_SubmitLabel");
			Btn_SubmitIndicator = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator>(this, "Btn_SubmitIndicator");
			Btn_Cancle = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "Btn_Cancle");
			LB_Btn_Cancle = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "LB_Btn_Cancle");
		}
	}
}
