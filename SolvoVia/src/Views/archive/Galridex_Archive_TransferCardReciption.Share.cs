/*
 * Lets the user share a card-transfer receipt in one of two ways: as an image produced by the web
 * service or as plain text built on the device. Both click handlers read the same page state
 * (source, destination, amount, fee, date, reference and description) into a
 * MobileTransferReception. Each handler hides its button's labels and disables the button while it
 * works, then restores them when it succeeds or fails. The image path calls the service off the UI
 * thread, and the text path runs entirely on the main thread.
 */
using SolvoVia.Helper;
using FormsControls.Base;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SolvoVia.Views.archive
{
	public partial class Galridex_Archive_TransferCardReciption : AnimationPage
	{
		/// <summary>
		/// Requests a receipt image from GalridexWBS, saves it to the cache directory and opens the
		/// system share sheet on that file.
		/// </summary>
		private async void Btn_Getpic_ClickedAsync(object sender, EventArgs e)
		{

			Btn_GetpicIndicator.IsVisible = true;
			Btn_GetpicIndicator.IsBusy = true;
			// Disabling the button keeps a second tap from starting an overlapping request while
			// this one runs.
			Btn_Getpic.IsEnabled = false;
			Btn_Getpic_LB1.IsVisible = false;
			Btn_Getpic_LB2.IsVisible = false;

			// The service call and file write are blocking, so they run on a worker thread; every
			// control change inside must therefore go through MainThread.
			await Task.Run(() =>
			{


				try
				{

					GalridexWBS Wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);

					var Details = new MobileTransferReception
					{
						From = SourceId,
						To = CardDestination,
						ToName = DestinationName + " " + BankName,
						Money = Price.ToString(englishUSCulture),
						PDate = Date,
						TransferRefrence = RefID,
						TransferDatetime = Date,
						karmozd = Karmozd.ToString(),
						Description = Description,
						CustomerFullName = SolvoVia.Helper.Settings.CustomerName,



					};

					Stream stream = Wbs.Report_CardTransfer(SolvoVia.Helper.Settings.Username, SolvoVia.Helper.Settings.Password, SolvoVia.Helper.Settings.HashDeviceID, Details);
					// A new GUID per tap gives each receipt its own file, so an earlier share
					// never reads a file being overwritten.
					var fileName = System.IO.Path.Combine(FileSystem.CacheDirectory, string.Format("{0}.jpg", Guid.NewGuid()));

					using (var fileStream = new FileStream(fileName, FileMode.Create))
					{
						stream.CopyTo(fileStream);
					}


					MainThread.BeginInvokeOnMainThread(() =>
					{
						Btn_GetpicIndicator.IsVisible = false;
						Btn_GetpicIndicator.IsBusy = false;
						Btn_Getpic.IsEnabled = true;
						Btn_Getpic_LB1.IsVisible = true;
						Btn_Getpic_LB2.IsVisible = true;
					});
					MainThread.BeginInvokeOnMainThread(async () =>
					{
						await Share.RequestAsync(new ShareFileRequest
						{
							Title = Title,
							File = new ShareFile(fileName)
						});
					});
				}

				catch
				{
					// Any failure in the request, file write or setup lands here; the controls are
					// restored only after the user dismisses the alert.
					MainThread.BeginInvokeOnMainThread(async () =>
					{
						await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
						Btn_GetpicIndicator.IsVisible = false;
						Btn_GetpicIndicator.IsBusy = false;
						Btn_Getpic.IsEnabled = true;
						Btn_Getpic_LB1.IsVisible = true;
						Btn_Getpic_LB2.IsVisible = true;
					});

				}
			});
		}

		/// <summary>
		/// Builds the receipt as labelled text lines and shares it, with no service call.
		/// </summary>
		private async void Btn_GetText_ClickedAsync(object sender, EventArgs e)
		{
			Btn_GetTextIndicator.IsVisible = true;
			Btn_GetTextIndicator.IsBusy = true;
			Btn_GetText.IsEnabled = false;
			Btn_GetText_LB1.IsVisible = false;
			Btn_GetText_LB2.IsVisible = false;

			MainThread.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					var Details = new MobileTransferReception
					{
						From = SourceId,
						To = CardDestination,
						ToName = DestinationName,
						Money = Price.ToString("n0",englishUSCulture) + " ریال ",
						PDate = Date,
						TransferRefrence = RefID,
						TransferDatetime = Date,
						karmozd = (Karmozd).ToString(),
						Description = Description,
						CustomerFullName = SolvoVia.Helper.Settings.CustomerName,


					};


					// The text begins with the company name, then adds one line per field. The
					// bank name gets its own line here, whereas the image request appends it to
					// ToName.
					string Reception = Config.CompanyName + "\n";
					Reception = Reception + "نام واریز کننده: " + Details.CustomerFullName + "\n";
					Reception = Reception + "کارت مبدا: " + Details.From + "\n";
					Reception = Reception + "کارت مقصد: " + Details.To + "\n";
					Reception = Reception + "نام گیرنده: " + Details.ToName+ "\n";
					Reception = Reception + "نام بانک: " + BankName + "\n";
					Reception = Reception + "مبلغ: " + Details.Money+ "\n";
					Reception = Reception + "کارمزد: " + Details.karmozd+ "\n";
					Reception = Reception + "تاریخ انتقال: " + Details.TransferDatetime + "\n";
					Reception = Reception + "کد رهگیری: " + Details.TransferRefrence + "\n";
					Reception = Reception + "توضیحات: " + Details.Description + "\n";

					MainThread.BeginInvokeOnMainThread(() =>
					{
						Btn_GetTextIndicator.IsVisible = false;
						Btn_GetTextIndicator.IsBusy = false;
						Btn_GetText.IsEnabled = true;
						Btn_GetText_LB1.IsVisible = true;
						Btn_GetText_LB2.IsVisible = true;
					});
					MainThread.BeginInvokeOnMainThread(async () =>
					{
						await Share.RequestAsync(new ShareTextRequest
						{
							Text = Reception,
							Title = "رسید انتقال وجه"
						}); ;
					});
				}


				catch
				{
					// Like the image path, the controls come back only after the alert closes.
					MainThread.BeginInvokeOnMainThread(async () =>
					{
						await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
						Btn_GetTextIndicator.IsVisible = false;
						Btn_GetTextIndicator.IsBusy = false;
						Btn_GetText.IsEnabled = true;
						Btn_GetText_LB1.IsVisible = true;
						Btn_GetText_LB2.IsVisible = true;
					});

				}
			});
		}
	}
}
