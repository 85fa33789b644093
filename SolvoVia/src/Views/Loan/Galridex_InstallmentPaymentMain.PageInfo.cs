/*
 * Loads the installment-payment page's data on a background thread. It fetches the offered payment
 * amount for the current loan and the list of payment gateways from the web service, then sends
 * every UI change back to the main thread. It also builds a popup notification template whose
 * style and icon come from page resources, or from application resources when the page lacks them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using FormsControls.Base;
using RestSharp;
using Syncfusion.XForms.Shimmer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Loan
{
	public partial class Galridex_InstallmentPaymentMain : AnimationPage
	{
		
		private async void LoadPageInfo()
		{
			// The task is not awaited, so the caller continues at once while the blocking service
			// calls run on a thread-pool thread.
			Task.Run(() =>
			{
				try
				{

					GalridexWBS wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
					OfferPrice = wbs.Offer_Price_For_LoanPayment(Settings.Username, Settings.Password,
						Settings.HashDeviceID, VamDestinationmodel.CurrentVam.VamID);
					// A LoanID of zero or less counts as an invalid loan. Both branches turn off
					// the shimmer.
					if (OfferPrice.LoanID > 0)
					{
						MainThread.BeginInvokeOnMainThread(() =>
						{
							PriceEntry.Value = OfferPrice.OfferPricePayment;
							ShimmerMain.IsActive = false;
						});
					}
					else
					{
						MainThread.BeginInvokeOnMainThread(() =>
						{
							LA_Error.Text = "شماره وام صحیح نمی باشد";
							LA_Error.IsVisible = true;
							ShimmerMain.IsActive = false;
						});
					}

					List<Ipg> _ipgList = new List<Ipg>();
					var _ipgChoseModel = new Ipg();
					_ipgList = wbs.GetIPG(Settings.Username, Settings.Password, Settings.HashDeviceID);
					// Only an empty gateway list hides and disables the gateway payment button;
					// otherwise the button is left as it is.
					if (_ipgList.Count == 0)
					{
						MainThread.BeginInvokeOnMainThread(async () =>
						{
							Btn_IPG_Payment.IsEnabled = false;
							Btn_IPG_Payment.IsVisible = false;
						});
					}


				}
				catch
				{
					// An exception from either service call ends up here, even one thrown after
					// the price is already shown.
					MainThread.BeginInvokeOnMainThread(async () =>
					{
						ShimmerMain.IsActive = false;
						await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
					});
				}
			});
		}

		private object FindPageResource(string key)
		{
			// Page resources take precedence; if the key is in neither dictionary, the application
			// indexer throws KeyNotFoundException.
			if (Resources != null && Resources.TryGetValue(key, out object value))
				return value;
			return Application.Current.Resources[key];
		}

		private DataTemplate CreatePopupNotificationTemplate()
		{
			// The factory runs each time the template is instantiated. Column 0 is a fixed 50
			// units for the icon, and column 1 takes the remaining width for the message.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					ColumnSpacing = 5
				};
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var iconLabel = new Label
				{
					FontSize = 12,
					Style = (Style)FindPageResource("ErrorIconLabelStyle"),
					Text = (string)FindPageResource("Notification"),
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(iconLabel, 0);
				grid.Children.Add(iconLabel);

				var Lbl_popupnotification_Hesab = new Label
				{
					StyleId = "Lbl_popupnotification_Hesab",
					FontSize = 12,
					TextColor = Color.Black,
					Margin = new Thickness(10, 0),
					FontFamily = "IranSans",
					Text = "شماره حساب وارده شده صحیح نمی باشد",
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				Grid.SetColumn(Lbl_popupnotification_Hesab, 1);
				grid.Children.Add(Lbl_popupnotification_Hesab);

				return grid;
			});
		}

	}
}
