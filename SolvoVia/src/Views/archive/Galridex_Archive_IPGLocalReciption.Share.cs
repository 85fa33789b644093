/*
 * Builds a transfer receipt for sharing, either as an image file returned by a web service or as
 * plain text, from the page's transfer fields. Each share method does its work inside a try block,
 * then queues two main-thread actions. The first restores that path's button, indicator and labels
 * and restarts LogoutTimer. The second opens the platform share sheet. If building the receipt
 * throws, the matching error method shows an alert and restores the same controls. The picture and
 * text paths use separate controls, so each one resets only its own.
 */
#pragma warning disable XFOBS0002 // Usage of obsolete member from the same assembly
using System;
using Xamarin.Forms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TabView;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Collections.Generic;
using Syncfusion.SfBusyIndicator.XForms;
using System.Linq;
using SolvoVia.Helper;
using Xamarin.Essentials;
using System.IO;
using FormsControls.Base;

namespace SolvoVia.Views.archive
{
    public partial class Galridex_Archive_IPGLocalReciption : AnimationPage
    {
		#region GetPIc

		private void ResetPictureButton()
		{
			Btn_GetpicIndicator.IsVisible = false;
			Btn_GetpicIndicator.IsBusy = false;
			Btn_Getpic.IsEnabled = true;
			LogoutTimer.Start();
			Btn_Getpic_LB1.IsVisible = true;
			Btn_Getpic_LB2.IsVisible = true;
		}
		/// <summary>
		/// The alert is awaited first, so the controls stay busy until the user closes the dialog.
		/// </summary>
		async private void ShowPictureError()
		{
			await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
			Btn_GetpicIndicator.IsVisible = false;
			Btn_GetpicIndicator.IsBusy = false;
			Btn_Getpic.IsEnabled = true;
			LogoutTimer.Start();
			Btn_Getpic_LB1.IsVisible = true;
			Btn_Getpic_LB2.IsVisible = true;
		}

		async private void SharePictureReception()
		{
			try
			{
				GalridexWBS wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
				MobileTransferReception reception = new MobileTransferReception();
				reception.From = "واریز از کارت شتاب";
				reception.To = CardDestination;
				reception.ToName = DestinationName;
				// No format string is given, so there is no digit grouping: 1500000 becomes
				// "1500000". The text path's "n0" gives "1,500,000".
				reception.Money = Price.ToString(englishUSCulture);
				reception.PDate = Date;
				reception.TransferRefrence = RefID;
				reception.TransferDatetime = Date;
				reception.karmozd = Karmozd.ToString();
				reception.Description = "واریز از کارت شتاب";
				reception.CustomerFullName = SolvoVia.Helper.Settings.CustomerName;

				// The cast requires Report_Transfer to return a MemoryStream. Any other stream
				// type throws InvalidCastException, which the catch below handles.
				MemoryStream report = (MemoryStream)wbs.Report_Transfer(SolvoVia.Helper.Settings.Username, SolvoVia.Helper.Settings.Password, SolvoVia.Helper.Settings.HashDeviceID, reception);
				// A fresh GUID name on each call keeps repeated shares from overwriting an earlier
				// image in the cache directory.
				string fileName = Path.Combine(FileSystem.CacheDirectory, string.Format("{0}.jpg", Guid.NewGuid()));
				// The using block closes the file before the share request, so the file is fully
				// written when shared.
				using (FileStream file = new FileStream(fileName, FileMode.Create))
				{
					report.CopyTo(file);
				}

				// Both actions are queued in this order, so the controls reset before the share
				// sheet opens. They run on the UI thread because they touch controls.
				MainThread.BeginInvokeOnMainThread(ResetPictureButton);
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
				MainThread.BeginInvokeOnMainThread(ShowPictureError);
			}
		}

		#endregion

		#region GetTExt

		private void ResetTextButton()
		{
			Btn_GetTextIndicator.IsVisible = false;
			Btn_GetTextIndicator.IsBusy = false;
			Btn_GetText.IsEnabled = true;
			LogoutTimer.Start();
			Btn_GetText_LB1.IsVisible = true;
			Btn_GetText_LB2.IsVisible = true;
		}
		async private void ShowTextError()
		{
			await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
			Btn_GetTextIndicator.IsVisible = false;
			Btn_GetTextIndicator.IsBusy = false;
			Btn_GetText.IsEnabled = true;
			LogoutTimer.Start();
			Btn_GetText_LB1.IsVisible = true;
			Btn_GetText_LB2.IsVisible = true;
		}

		async private void ShareTextReception()
		{
			try
			{
				MobileTransferReception reception = new MobileTransferReception();
				reception.From = "واریز از کارت شتاب";
				reception.To = CardDestination;
				reception.ToName = DestinationName;
				// "n0" groups digits with no decimals, so 1500000 becomes "1,500,000" followed by
				// the fixed currency suffix.
				reception.Money = Price.ToString("n0", englishUSCulture) + " ریال ";
				reception.PDate = Date;
				reception.TransferRefrence = RefID;
				reception.TransferDatetime = Date;
				reception.karmozd = Karmozd.ToString();
				// This uses the page's Description field, while the picture path sends fixed text.
				reception.Description = Description;
				reception.CustomerFullName = SolvoVia.Helper.Settings.CustomerName;

				// Each line is a fixed label, one field value and a newline, under a first line
				// holding Config.CompanyName.
				string Reception = Config.CompanyName + "\n";
				Reception = Reception + "نام واریز کننده: " + reception.CustomerFullName + "\n";
				Reception = Reception + "مبدا: " + reception.From + "\n";
				Reception = Reception + "حساب مقصد: " + reception.To + "\n";
				Reception = Reception + "مبلغ: " + reception.Money + "\n";
				Reception = Reception + "تاریخ انتقال: " + reception.TransferDatetime + "\n";
				Reception = Reception + "کد رهگیری: " + reception.TransferRefrence + "\n";
				Reception = Reception + "توضیحات: " + reception.Description + "\n";

				MainThread.BeginInvokeOnMainThread(ResetTextButton);
				MainThread.BeginInvokeOnMainThread(async () =>
				{
					await Share.RequestAsync(new ShareTextRequest
					{
						Text = Reception,
						Title = "رسید انتقال وجه"
					});
				});
			}
			catch
			{
				// Catches only failures while building the text; errors in the queued share action
				// run later, outside this try.
				MainThread.BeginInvokeOnMainThread(ShowTextError);
			}
		}
		#endregion
    }
}
