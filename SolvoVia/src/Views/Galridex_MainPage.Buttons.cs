/*
 * Handles the taps and popup events of the main page. Each handler first restarts or stops the
 * shared LogoutTimer, then does one of three things: refreshes a balance through GalridexWBS,
 * pushes a sub-page built from the selected account, card or loan, or drives a popup.
 * Confirmations take two steps: a button sets ConfirmAction (and PopupMessageType) and opens
 * PopupnoComfirmExit, whose Opening handler picks the question text, and Btn_ConFirmExit_Clicked
 * then acts on ConfirmAction. Alerts work the same way, since PopupMessageType must be set before
 * popupAlert opens so that popupAlert_Opening can choose the message.
 */
using SolvoVia.Helper;
using SolvoVia.Views.archive;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views
{
	public partial class Galridex_MainPage : ContentPage
	{

		/// <summary>
		/// Refreshes the balance of the account at HesabviewModel.Position with a synchronous
		/// web-service call made on the UI thread. The balance, withdrawal value and refresh time
		/// are written into that model entry, and a notification is then shown for two seconds. Any
		/// exception, including a Position outside hesabModels, ends in the generic error alert.
		/// </summary>
		private  void Btn_MojodiHesab_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Stop followed by Start restarts the inactivity countdown, the pattern used
				// throughout this page wherever the user acts without leaving it.
				LogoutTimer.Stop();
				LogoutTimer.Start();
				GalridexWBS wBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
				// The same list entry supplies both hesabID and HesabType, so Position has to
				// index a valid entry of hesabModels.
				SolvoVia.Hesab hesab = wBS.AccountBalance2(Settings.Username, Settings.Password, Settings.HashDeviceID, HesabviewModel.hesabModels[HesabviewModel.Position].hesabID, HesabviewModel.hesabModels[HesabviewModel.Position].HesabType);
				HesabviewModel.hesabModels[HesabviewModel.Position].Mojodi = hesab.fldMojoodi;

                HesabviewModel.hesabModels[HesabviewModel.Position].bardasht = hesab.bardasht;
                HesabviewModel.hesabModels[HesabviewModel.Position].Berozresani = DateTime.Now;
         
                popupnotification.IsOpen = true;
               

                // AutoReset false makes this a one-shot timer whose Elapsed fires once, 2000 ms
                // after Start. Elapsed runs on a thread-pool thread, so closing the popup is sent
                // back to the main thread.
                System.Timers.Timer popuptimer = new System.Timers.Timer(2000) { AutoReset = false };
				popuptimer.Start();
				popuptimer.Elapsed += (a, en) => { Xamarin.Essentials.MainThread.BeginInvokeOnMainThread
					(() => {
						popupnotification.IsOpen = false;
					});
				};
			}
			catch
			{
				DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
			}


		}
		/// <summary>
		/// Same refresh as the account button, but keyed on the card at cardviewmodel.Position;
		/// only Mojodi and Berozresani are updated here, with no withdrawal value.
		/// </summary>
		private  void Btn_MojodiCard_Clicked(object sender, EventArgs e)
		{

			try
			{
				LogoutTimer.Stop();
				LogoutTimer.Start();
				GalridexWBS wBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
				SolvoVia.Hesab hesab = wBS.AccountBalance2(Settings.Username, Settings.Password, Settings.HashDeviceID, cardviewmodel.CardModels[cardviewmodel.Position].HesabID, cardviewmodel.CardModels[cardviewmodel.Position].HesabType);
				cardviewmodel.CardModels[cardviewmodel.Position].Mojodi = hesab.fldMojoodi;
				cardviewmodel.CardModels[cardviewmodel.Position].Berozresani = DateTime.Now;
				popupnotificationCard.IsOpen = true;
				System.Timers.Timer popuptimer = new System.Timers.Timer(2000) { AutoReset = false };
				popuptimer.Start();
				popuptimer.Elapsed += (a, en) => { Xamarin.Essentials.MainThread.BeginInvokeOnMainThread
					(() => {
						popupnotificationCard.IsOpen = false;
					});
				};
			}
			catch
			{
				DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
			}


		}
		/// <summary>
		/// Opens the account turnover page for rotatorHesab2's selected index. The busy indicator
		/// is shown, the button disabled and its icon hidden before anything else. The new thread
		/// only queues work back onto the main thread, where the page is created and pushed and the
		/// controls are restored once the push has completed.
		/// </summary>
		private async void Btn_khardeshHesab_Clicked(object sender, EventArgs e)
		{
		
			Btn_khardeshHesabIndicator.IsBusy = true;
            Btn_khardeshHesabIndicator.IsVisible = true;

            Btn_khardeshHesab.IsEnabled = false;
            IMG_Btn_khardeshHesab.IsVisible = false;
            try
            {
                // The timer is stopped and left stopped here because control moves to the pushed
                // page.
                LogoutTimer.Stop();
                Thread thread = new Thread(() =>
             {
                 Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                   {

                      
                       Views.Hesab.Gardesh.Galridex_GardeshMain c = new Views.Hesab.Gardesh.Galridex_GardeshMain(rotatorHesab2.SelectedIndex);
                       await Navigation.PushAsync(c, true);
                       LA_Btn_khardeshHesab.IsVisible = true;

                       Btn_khardeshHesabIndicator.IsBusy = false;
                       Btn_khardeshHesabIndicator.IsVisible = false;

                       Btn_khardeshHesab.IsEnabled = true;
                       IMG_Btn_khardeshHesab.IsVisible = true;
                   });
             });
             thread.Start();
            }
			catch
			{
				Btn_khardeshHesab.IsEnabled = true;
				await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
			}

		
		}

		/// <summary>
		/// Shared pattern for the transfer, OTP, password, Sheba, lock-card and favorites handlers.
		/// The button is disabled so a second tap cannot push twice while PushAsync is awaited, the
		/// logout timer is stopped, and the page is built with the current carousel index. The
		/// button is re-enabled after the push, or in the catch before the error alert.
		/// </summary>
		private  async void Btn_HesabTransfer_Clicked(object sender, EventArgs e)
		{
			try
			{
				Btn_HesabTransfer.IsEnabled = false;

				LogoutTimer.Stop();

				Views.Hesab.Transfer.Hesab.Galridex_TransferHesabMain c = new Views.Hesab.Transfer.Hesab.Galridex_TransferHesabMain(rotatorHesab2.SelectedIndex);
				await Navigation.PushAsync(c, true);
				Btn_HesabTransfer.IsEnabled = true;
			}
			catch
			{
				Btn_HesabTransfer.IsEnabled = true;
				await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
			}
		}
        private async void Btn_TransferCartToCart_Clicked(object sender, EventArgs e)
        {
            try
            {
                Btn_TransferCartToCart.IsEnabled = false;

                LogoutTimer.Stop();

                // Card-based pages take rotatorCard's index, and account-based pages take
                // rotatorHesab2's.
                Views.Card.Transfer.Galridex_TransferCardMain c = new Views.Card.Transfer.Galridex_TransferCardMain(rotatorCard.SelectedIndex);
                await Navigation.PushAsync(c, true);
                Btn_TransferCartToCart.IsEnabled = true;
            }
            catch
            {
                Btn_TransferCartToCart.IsEnabled = true;
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }
        private async void Btn_GetOtp2Card_Clicked(object sender, EventArgs e)
		{
			try
			{
				Btn_GetOtp2Card.IsEnabled = false;
				
				LogoutTimer.Stop();
				Views.Card.Galridex_CardPin2 c = new Views.Card.Galridex_CardPin2(rotatorCard.SelectedIndex);
				await Navigation.PushAsync(c, true);
				Btn_GetOtp2Card.IsEnabled = true;
			}
			catch
			{
				Btn_GetOtp2Card.IsEnabled = true;
				await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
			}
		}
		/// <summary>
		/// Forces the loan segment to index 1 and reloads the view model's loans for that type
		/// before checking the count, so the empty check always looks at the type-1 list. With no
		/// loans, the NoHaveLoan alert opens and nothing is pushed. The button is disabled only
		/// after that check, so the early return leaves it enabled.
		/// </summary>
		private  async void Btn_LoanPayment_Clicked(object sender, EventArgs e)
		{
			try
			{
				VamSegmentControl.SelectedIndex = 1;
				VamsViewModel.ChangeVamTypeInModel(1);
				LogoutTimer.Stop();
				if (VamsViewModel.VamModels.Count ==0)
				{
					PopupMessageType = MessageType.NoHaveLoan;
					popupAlert.IsOpen = true;
					return;
				}
				Btn_LoanPayment.IsEnabled = false;
				
				Views.Loan.Galridex_InstallmentPaymentMain c = new Views.Loan.Galridex_InstallmentPaymentMain(VamsViewModel.VamModels[VamsViewModel.Position].VamID);
				await Navigation.PushAsync(c, true);
				Btn_LoanPayment.IsEnabled = true;
			}
			catch
			{
				Btn_LoanPayment.IsEnabled = true;
				await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
			}
		
		
		}

		/// <summary>
		/// Unlike loan payment, this keeps the current segment, so the count check and the VamID
		/// come from whichever loan type is selected at the time.
		/// </summary>
		private  async void Btn_LoanList_Clicked(object sender, EventArgs e)
		{
			try
			{
				LogoutTimer.Stop();
				if (VamsViewModel.VamModels.Count == 0)
				{
					PopupMessageType = MessageType.NoHaveLoan;
					popupAlert.IsOpen = true;
					return;
				}
				Btn_LoanList.IsEnabled = false;

				Views.Loan.Galridex_LoanList C = new Views.Loan.Galridex_LoanList(VamsViewModel.VamModels[VamsViewModel.Position].VamID);
				await Navigation.PushAsync(C, true);
				Btn_LoanList.IsEnabled = true;
			}
			catch
			{
				Btn_LoanList.IsEnabled = true;
				await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
			}


		}

		/// <summary>
		/// Takes no index, because paying for others does not depend on the selected loan.
		/// </summary>
		private async void Btn_LoanPaymentForOthers_Clicked(object sender, EventArgs e)
		{
			try
			{
				Btn_LoanPaymentForOthers.IsEnabled = false;

				LogoutTimer.Stop();

				Views.Loan.Galridex_InstallmentPaymentForOthersMain c = new Views.Loan.Galridex_InstallmentPaymentForOthersMain();
				await Navigation.PushAsync(c, true);
				Btn_LoanPaymentForOthers.IsEnabled = true;
			}
			catch (Exception)
			{
				Btn_LoanPaymentForOthers.IsEnabled = true;
				await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
			}


		}

		private  async void Btn_ChangePassword_Clicked(object sender, EventArgs e)
		{
			try
			{
				Btn_ChangePassword.IsEnabled = false;

				LogoutTimer.Stop();

				Views.PassWord.Galridex_PasswordChangeMain c = new Views.PassWord.Galridex_PasswordChangeMain();
				await Navigation.PushAsync(c, true);
				Btn_ChangePassword.IsEnabled = true;
			}
			catch
			{
				Btn_ChangePassword.IsEnabled = true;
				await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
			}
		}
        private async void Btn_ShabaTransfer_Clicked(object sender, EventArgs e)
        {
            try
            {
                Btn_ShabaTransfer.IsEnabled = false;

                LogoutTimer.Stop();

                Views.Sheba.Transfer.Galridex_TransferShebaMain c = new Views.Sheba.Transfer.Galridex_TransferShebaMain(rotatorHesab2.SelectedIndex);
                await Navigation.PushAsync(c, true);
                Btn_ShabaTransfer.IsEnabled = true;
            }
            catch
            {
                Btn_ShabaTransfer.IsEnabled = true;
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }
       
        private async void Btn_LockCard_Clicked(object sender, EventArgs e)
		{
			try
			{
				Btn_LockCard.IsEnabled = false;

				LogoutTimer.Stop();

				Views.Card.ActiveDeactive.Galridex_CardActiveDeactive c = 
                    new Views.Card.ActiveDeactive.Galridex_CardActiveDeactive
                    (rotatorCard.SelectedIndex);
				await Navigation.PushAsync(c, true);
				Btn_LockCard.IsEnabled = true;
			}
			catch (Exception)
			{
				Btn_LockCard.IsEnabled = true;
				await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
			}
		}

		/// <summary>
		/// Opens Config.VirtualCounterUrl in the external system browser and keeps the button
		/// disabled until OpenAsync returns.
		/// </summary>
		private async void Btn_VirtualCounter_Clicked(object sender, EventArgs e)
		{
				Btn_VirtualCounter.IsEnabled = false;

				LogoutTimer.Stop();
				await Browser.OpenAsync(Config.VirtualCounterUrl, BrowserLaunchMode.External);
				Btn_VirtualCounter.IsEnabled = true;
		}
		/// <summary>
		/// Acts on the confirm popup's Yes according to ConfirmAction, which was set by whichever
		/// button opened the popup. The blocks are separate ifs, but one ConfirmAction value
		/// matches at most one of them.
		/// </summary>
		private void Btn_ConFirmExit_Clicked(object sender, EventArgs e)
		{
			#region LogOut
			if (ConfirmAction == ConfirmType.ExitApp)
			{
				// Logging out inserts a fresh login page below this page and then pops this page,
				// so the login page ends up on top and this page leaves the stack.
				Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
				{
					LogoutTimer.Stop();
					PopupnoComfirmExit.IsOpen = false;
					Galridex_LoginPage galridex_Login = new Galridex_LoginPage();

					Navigation.InsertPageBefore(galridex_Login, this);

					await Navigation.PopAsync(true);
				});
			}
			#endregion

			#region Active / DeActive FingerPrint 
			if (ConfirmAction == ConfirmType.ActiveFingerPrint || ConfirmAction == ConfirmType.DeActiveFingerPrint)
			{

				LogoutTimer.Stop();
				LogoutTimer.Start();
				// One call covers both the activate and the deactivate choice.
				FingerprintActive();
			}

			#endregion

			#region Deactive SMS Active
			if (ConfirmAction == ConfirmType.ActiveSMSDeactive)
			{
				LogoutTimer.Stop();
				LogoutTimer.Start();
				// Passes true for ActiveSMSDeactive, while the block below passes false for
				// DEActiveSMSDeactive.
				DeactiveSMS(true);

			}

			#endregion

			#region Deactive SMS Deactive

			if (ConfirmAction == ConfirmType.DEActiveSMSDeactive)
			{
				LogoutTimer.Stop();
				LogoutTimer.Start();
				DeactiveSMS(false);

			}

			#endregion
		}

		/// <summary>
		/// Sends Input to the service, then flips Settings.ShowWelComeMessage and the button label
		/// based on their current values, so the local flag always becomes the opposite of what it
		/// was. On success the confirm popup closes and a two-second alert follows. On any
		/// exception both popups are closed and no message is shown.
		/// </summary>
		public void DeactiveSMS(bool Input)
		{
			try {
				GalridexWBS wBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
				wBS.DeactiveMobileWelComeSMS(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode, Input); ;
				if (Settings.ShowWelComeMessage)
				{
					Settings.ShowWelComeMessage = false;
					LB_BTN_WelcomeMessage.Text = "فعال کردن پیامک \nورود";
				}
				else
				{
					Settings.ShowWelComeMessage = true;
					LB_BTN_WelcomeMessage.Text = "غیرفعال کردن پیامک \nورود";
				}
				PopupnoComfirmExit.IsOpen = false;
				// The alert shows the current PopupMessageType, which Btn_WelcomeMessage_Clicked
				// set to the matching welcome-message type before confirmation.
				popupAlert.IsOpen = true;

				// Same one-shot two-second timer as the balance refresh, closing the alert on the
				// main thread.
				System.Timers.Timer popuptimer = new System.Timers.Timer(2000) { AutoReset = false };
				popuptimer.Start();
				popuptimer.Elapsed += (a, e) => { Xamarin.Essentials.MainThread.BeginInvokeOnMainThread
					(() =>
					{
						popupAlert.IsOpen = false;
					});
				};
			}
			catch(Exception)
			{
				PopupnoComfirmExit.IsOpen = false;
				popupAlert.IsOpen = false;
				
			
			}
		}
		/// <summary>
		/// Closing the confirm popup without acting restarts the inactivity countdown.
		/// ConfirmAction keeps its value until the next button sets it.
		/// </summary>
		private void Btn_CancleExit_Clicked(object sender, EventArgs e)
		{
			Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
			{
				
				LogoutTimer.Stop();
				PopupnoComfirmExit.IsOpen = false;
				LogoutTimer.Start();
				
			});

		}

		/// <summary>
		/// The segment position the user picked is passed straight on as the loan type used to
		/// reload VamModels.
		/// </summary>
		private void VamSegmentControl_SelectionChanged(object sender, Syncfusion.XForms.Buttons.SelectionChangedEventArgs e)
		{
			LogoutTimer.Stop();
			VamsViewModel.ChangeVamTypeInModel(e.Index);
			LogoutTimer.Start();
		
		}

		private  async void Btn_Favorites_Clicked(object sender, EventArgs e)
		{
			try
			{
				Btn_Favorites.IsEnabled = false;

				LogoutTimer.Stop();
				Views.Favorite.Galridex_FavoriteList C = new Views.Favorite.Galridex_FavoriteList();
				await Navigation.PushAsync(C, true);
				Btn_Favorites.IsEnabled = true;
			}
			catch
			{
				Btn_Favorites.IsEnabled = true;
				await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
			}
		}

		/// <summary>
		/// The popup content comes from a template, so its label is not reachable as a page field.
		/// Reflection reads the popup's NativeObject property, then that object's
		/// formsPopupViewContentTemplate field cast to StackLayout, and finds the label by name to
		/// set Config.WelcomeMassage. If either member is not found, FirstOrDefault yields null and
		/// the following GetValue call throws.
		/// </summary>
		private void popupWelcome_Opening(object sender, Syncfusion.XForms.Core.CancelEventArgs e)
		{
			var popupViewLayout = popupWelcome.GetType().GetRuntimeProperties().
	FirstOrDefault(x => x.Name.Equals("NativeObject")).GetValue(popupWelcome);
			var messageLbl = (StackLayout)popupViewLayout.GetType().GetRuntimeFields().FirstOrDefault(x => x.Name.Equals("formsPopupViewContentTemplate")).GetValue(popupViewLayout);
			var messageText = messageLbl.FindByName<Label>("LA_WelcomeMessage");
			messageText.Text = Config.WelcomeMassage;


		}

		/// <summary>
		/// Offers the opposite of the current setting: when welcome SMS is on it asks to turn it
		/// off, and when it is off it asks to turn it on. Both the alert type and the confirm
		/// action are set before the popup opens, so its Opening handler reads the right question.
		/// </summary>
		private  void Btn_WelcomeMessage_Clicked(object sender, EventArgs e)
		{
			LogoutTimer.Stop();
			LogoutTimer.Start();

			if (Settings.ShowWelComeMessage)
			{
				PopupMessageType = MessageType.WecomemessageInactive;
				ConfirmAction = ConfirmType.DEActiveSMSDeactive;
			}
			else
			{
				PopupMessageType = MessageType.WecomemessageActive;
				ConfirmAction = ConfirmType.ActiveSMSDeactive;
			}
			PopupnoComfirmExit.IsOpen = true;
		}

		private void popupFingerPrintDeActive_Opening(object sender, Syncfusion.XForms.Core.CancelEventArgs e)
		{
		
		}

		/// <summary>
		/// Uses the same reflection lookup as popupWelcome_Opening, here for the LA_Message label.
		/// The text is chosen by PopupMessageType, and a type not listed leaves whatever text the
		/// label already had.
		/// </summary>
		private void popupAlert_Opening(object sender, Syncfusion.XForms.Core.CancelEventArgs e)
		{
			var popupViewLayout = popupAlert.GetType().GetRuntimeProperties().
FirstOrDefault(x => x.Name.Equals("NativeObject")).GetValue(popupAlert);
			var messageLbl = (StackLayout)popupViewLayout.GetType().GetRuntimeFields().FirstOrDefault(x => x.Name.Equals("formsPopupViewContentTemplate")).GetValue(popupViewLayout);
			var messageText = messageLbl.FindByName<Label>("LA_Message");
			if (PopupMessageType == MessageType.FingerPrintInactive)
			{ messageText.Text = "ورود با اثر انگشت با موفقیت غیر فعال شد"; }
			if (PopupMessageType == MessageType.FingerPrintActive)
			{ messageText.Text = "ورود با اثر انگشت با موفقیت  فعال شد"; }
			if (PopupMessageType == MessageType.WecomemessageInactive)
			{ messageText.Text = "پیامک ورود با موفقیت غیر فعال شد"; }
			if (PopupMessageType == MessageType.WecomemessageActive)
			{ messageText.Text = "پیامک ورود با موفقیت  فعال شد"; }
			if (PopupMessageType == MessageType.NoHaveLoan)
			{ messageText.Text = "شما فاقد وام می باشید"; }



		}

        /// <summary>
        /// Same thread-then-main-thread pattern as the turnover button, pushing the archive page
        /// and restoring the indicator, icon and button after the push.
        /// </summary>
        private async void Btn_Archive_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_ArchiveIndicator.IsBusy = true;
            Btn_ArchiveIndicator.IsVisible = true;

            Btn_Archive.IsEnabled = false;
            IMG_Btn_Archive.IsVisible = false;

            Btn_Archive.IsEnabled = false;


            try
            {
                Thread thread = new Thread(() =>
                {
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                    {


                        Galridex_Archive c = new Galridex_Archive();
                        await Navigation.PushAsync(c, true);
                        LB_Btn_Archive.IsVisible = true;

                        Btn_ArchiveIndicator.IsBusy = false;
                        Btn_ArchiveIndicator.IsVisible = false;

                        Btn_Archive.IsEnabled = true;
                        IMG_Btn_Archive.IsVisible = true;

                        Btn_Archive.IsEnabled = true;
                    });
                });
                thread.Start();
            }
            catch
            {
                Btn_Archive.IsEnabled = true;
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

		/// <summary>
		/// Uses the same reflection lookup for LA_MessageConfirm and chooses the question by
		/// ConfirmAction. Callers therefore set ConfirmAction before setting IsOpen to true.
		/// </summary>
		private void PopupnoComfirmExit_Opening(object sender, Syncfusion.XForms.Core.CancelEventArgs e)
		{
			var popupViewLayout = PopupnoComfirmExit.GetType().GetRuntimeProperties().
	FirstOrDefault(x => x.Name.Equals("NativeObject")).GetValue(PopupnoComfirmExit);
			var messageLbl = (StackLayout)popupViewLayout.GetType().GetRuntimeFields().FirstOrDefault(x => x.Name.Equals("formsPopupViewContentTemplate"))
				.GetValue(popupViewLayout);
			var messageText = messageLbl.FindByName<Label>("LA_MessageConfirm");
			if (ConfirmAction == ConfirmType.ExitApp)
			{ messageText.Text = "آیا تمایل دارید از برنامه خارج شوید؟"; }
			if (ConfirmAction == ConfirmType.ActiveFingerPrint)
			{ messageText.Text = "آیا تمایل دارید اثر انگشت فعال شود؟"; }
			if (ConfirmAction == ConfirmType.DeActiveFingerPrint)
			{ messageText.Text = "آیا تمایل دارید اثر انگشت   غیر فعال شود؟"; }
			if (ConfirmAction == ConfirmType.DEActiveSMSDeactive)
			{ messageText.Text = "آیا تمایل دارید پیامک ورود غیر فعال شود ؟"; }
			if (ConfirmAction == ConfirmType.ActiveSMSDeactive)
			{ messageText.Text = "آیا تمایل دارید پیامک ورود فعال شود ؟"; }
		}

		/// <summary>
		/// Swiping any of the three carousels counts as activity and restarts the inactivity
		/// countdown.
		/// </summary>
		private void rotatorCard_ItemAppeared(PanCardView.CardsView view, PanCardView.EventArgs.ItemAppearedEventArgs args)
		{
			LogoutTimer.Stop();
			LogoutTimer.Start();
		}

		private void rotatorHesab2_ItemAppeared(PanCardView.CardsView view, PanCardView.EventArgs.ItemAppearedEventArgs args)
		{
			LogoutTimer.Stop();
			LogoutTimer.Start();
		}

		private void rotatorVam_ItemAppeared(PanCardView.CardsView view, PanCardView.EventArgs.ItemAppearedEventArgs args)
		{
			LogoutTimer.Stop();
			LogoutTimer.Start();
		}

        /// <summary>
        /// Checks that at least one payment gateway is defined before opening the deposit page for
        /// the selected account. If the fetch fails, the error alert shows and the method returns
        /// before any control has been changed.
        /// </summary>
        private async void Btn_IPGHesab_Clicked(object sender, EventArgs e)
        {

            List<Ipg> IpgList = new List<Ipg>();
            Ipg ipg = new Ipg();
            GalridexWBS wBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);


            // The gateway list is fetched on a background thread before the busy
            // indicator is shown.
            try
            {
                IpgList = await Task.Run(() => wBS.GetIPG(Settings.Username, Settings.Password, Settings.HashDeviceID));
            }
            catch
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                return;
            }

            // An empty gateway list shows a notice and returns. The indicator and button have not
            // been touched yet, so nothing needs restoring.
            if (IpgList.Count == 0)
            {

                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", "درگاه پرداختی برای واریز تعریف فعال نمی باشد", "بستن");
                });
                return;
                
                
            }

              Btn_IPGHesabIndicator.IsBusy = true;
             Btn_IPGHesabIndicator.IsVisible = true;

              Btn_IPGHesab.IsEnabled = false;
            IMG_Btn_IPGHesab.IsVisible = false;
            try
             {
                 LogoutTimer.Stop();
                 Thread thread = new Thread(() =>
                 {
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                   {



                       // The deposit page is built for rotatorHesab2's selected index, read on the
                       // main thread at the time of the push.
                       IPG.Galridex_IPGHesab c = new IPG.Galridex_IPGHesab(rotatorHesab2.SelectedIndex);
                    
                    await Navigation.PushAsync(c, true);
                       LA_Btn_IPGHesab.IsVisible = true;

                       Btn_IPGHesabIndicator.IsBusy = false;
                       Btn_IPGHesabIndicator.IsVisible = false;

                       Btn_IPGHesab.IsEnabled = true;
                       IMG_Btn_IPGHesab.IsVisible = true;
                   });
                 });
                 thread.Start();
             }
             catch
             {
                 Btn_IPGHesab.IsEnabled = true;
                 await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
             }

        }

        /// <summary>
        /// Works like Btn_LoanPayment_Clicked: it forces loan type 1 and checks that loans exist
        /// before showing any busy state. It then pushes the gateway instalment page for the VamID
        /// at VamsViewModel.Position.
        /// </summary>
        private async  void Btn_IPGGVAM_Clicked(object sender, EventArgs e)
        {

            VamSegmentControl.SelectedIndex = 1;
            VamsViewModel.ChangeVamTypeInModel(1);
            LogoutTimer.Stop();
            if (VamsViewModel.VamModels.Count == 0)
            {
                PopupMessageType = MessageType.NoHaveLoan;
                popupAlert.IsOpen = true;
                return;
            }

            Btn_IPGGVAMIndicator.IsBusy = true;
            Btn_IPGGVAMIndicator.IsVisible = true;

            Btn_IPGGVAM.IsEnabled = false;
            IMG_Btn_IPGGVAM.IsVisible = false;
            try
            {
                LogoutTimer.Stop();
                Thread thread = new Thread(() =>
                {
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                    {



                        // Position is read when this queued work runs, not when the button was
                        // tapped.
                        IPG.Galridex_IPGInstallmentPaymentMain c = new IPG.Galridex_IPGInstallmentPaymentMain(VamsViewModel.VamModels[VamsViewModel.Position].VamID);
                        
                        await Navigation.PushAsync(c, true);
                        LA_Btn_IPGGVAM.IsVisible = true;

                        Btn_IPGGVAMIndicator.IsBusy = false;
                        Btn_IPGGVAMIndicator.IsVisible = false;

                        Btn_IPGGVAM.IsEnabled = true;
                        IMG_Btn_IPGGVAM.IsVisible = true;
                    });
                });
                thread.Start();
            }
            catch
            {
                Btn_IPGHesab.IsEnabled = true;
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }

        }
    }
}
