// Left out of the build: the first-written submit of Galridex_InstallmentPaymentToken, which pays through
// PaymentProvider.PayLoanCard2Card, TransferHistory and GetTransferStatus2 (found nowhere); the built submit
// runs SubmitPayment (Loan_Financial_Deposit_Document, then LoanDetails and the receipt).
using SolvoVia.Events;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using SolvoVia.ViewModels.Loan;
using DNTPersianUtils.Core;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static SolvoVia.Helper.Settings;

namespace SolvoVia.Views.Loan
{
    public partial class Galridex_InstallmentPaymentToken : AnimationPage
    {
        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            Thread th = new Thread(async () =>
            {
                try
                {
                    if (InputChecker())
                    {
                        SolvoVia.Controls.ReactiveButton loadingBtn = new SolvoVia.Controls.ReactiveButton();
                        SolvoVia.Controls.ReactiveButton ServerConnectionFailedBtn = new SolvoVia.Controls.ReactiveButton();
                        SolvoVia.Controls.ReactiveButton SessionExpiredBtn = new SolvoVia.Controls.ReactiveButton();
                        SolvoVia.Controls.ReactiveButton okBtn = new SolvoVia.Controls.ReactiveButton();
                        SolvoVia.Controls.ReactiveButton failedBtn = new SolvoVia.Controls.ReactiveButton();

                        loadingBtn.Icon = SolvoVia.Helper.Icons.loading128;
                        loadingBtn.Text = "  در حال واریز کارت به کارت";
                        loadingBtn.FontFamily = "IRANSansMobile";

                        try
                        {
                            ServerConnectionFailedBtn.Icon = SolvoVia.Helper.Icons.warningRed128;
                            ServerConnectionFailedBtn.Text = Messages.ServerConnectionFailed;
                            ServerConnectionFailedBtn.TextColor = SolvoVia.Helper.Color.Malibu;
                            ServerConnectionFailedBtn.BackgroundColor = SolvoVia.Helper.Color.RedWarning;
                            ServerConnectionFailedBtn.FontFamily = "IRANSansMobile";
                            ServerConnectionFailedBtn.Clicked += ServerConnectionFailed_Clicked;

                            SessionExpiredBtn.Icon = SolvoVia.Helper.Icons.warningRed128;
                            SessionExpiredBtn.Text = Messages.SessionExpired;
                            SessionExpiredBtn.TextColor = SolvoVia.Helper.Color.Malibu;
                            SessionExpiredBtn.BackgroundColor = SolvoVia.Helper.Color.RedWarning;
                            SessionExpiredBtn.FontFamily = "IRANSansMobile";
                            SessionExpiredBtn.Clicked += Expire_Clicked;

                            okBtn.Icon = SolvoVia.Helper.Icons.ok128;
                            okBtn.Text = "کارت به کارت با موفقیت انجام شد";
                            okBtn.TextColor = SolvoVia.Helper.Color.Green;
                            okBtn.BackgroundColor = SolvoVia.Helper.Color.Mint;
                            okBtn.BorderColor = Xamarin.Forms.Color.FromHex("#7e7e7e");
                            okBtn.Clicked += OkBtn_Clicked;

                            failedBtn.Icon = SolvoVia.Helper.Icons.warningRed128;
                            failedBtn.Text = "عملیات کارت به کارت با شکست مواجه شده است";
                            failedBtn.TextColor = SolvoVia.Helper.Color.Malibu;
                            failedBtn.BackgroundColor = SolvoVia.Helper.Color.RedWarning;
                            failedBtn.Clicked += Failed_Clicked;

                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                await popupnotification.DismissAsync();
                                popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                {

                                    loadingBtn.FontSize = Application.Current.Resources["ButtonFontSize"] == null
                                    ? 10 : (double)Application.Current.Resources["ButtonFontSize"];
                                    loadingBtn.IconWidthRequest = Application.Current.Resources["LoadingButtonFontSize"] == null
                                        ? 40 : (double)Application.Current.Resources["LoadingButtonFontSize"];
                                    loadingBtn.IconHeightRequest = Application.Current.Resources["LoadingButtonFontSize"] == null
                                        ? 40 : (double)Application.Current.Resources["LoadingButtonFontSize"];

                                    return loadingBtn;
                                });
                                await popupnotification.ShowAsync();
                            });
                            GalridexWBS Service_ = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
#if !DEBUG
                            Service_.CheckUserSession(Username, Password, AppVersion, AppVersionCode, HashDeviceID, deviceBrand, deviceModel);
#endif

                            var PaymentResult = PaymentProvider.PayLoanCard2Card(
                                    Username: Username,
                                    Password: Password,
                                    UniqueId: HashDeviceID,
                                    HesabToken: TransferTokenObject.HesabToken,
                                    vamId: VamDestinationmodel.CurrentVam.VamID,
                                    pardakhtToken: TransferTokenObject.PardakhtToken,
                                    tokenShomare: TokenEntry.Text,
                                    Amount: TransferTokenObject.Amount,
                                    fromHesabCardToken: TransferTokenObject.Last4RightDigitOfSourceCard,
                                    toHesabCardToken: TransferTokenObject.Last4RightDigitOfDestinationCard,
                                    Description1: "",
                                    Description2: "",
                                    Description3: "0",
                                    HesabID: HesabSourcemodel.CurrentHesab.hesabID,
                                    HesabType: HesabSourcemodel.CurrentHesab.HesabType,
                                    VamID: VamDestinationmodel.CurrentVam.VamID,
                                    loanCustomerCode: LoanCostumerCode);

                            if (PaymentResult.Code == 1)
                            {
                                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await popupnotification.DismissAsync();
                                    popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                    {
                                        okBtn.FontSize = Application.Current.Resources["ButtonFontSize"] == null ? 10 : (double)Application.Current.Resources["ButtonFontSize"];
                                        okBtn.IconWidthRequest = Application.Current.Resources["OkButtonFontSize"] == null ? 40 : (double)Application.Current.Resources["OkButtonFontSize"];
                                        okBtn.IconHeightRequest = Application.Current.Resources["OkButtonFontSize"] == null ? 40 : (double)Application.Current.Resources["OkButtonFontSize"];

                                        return okBtn;
                                    });
                                    await popupnotification.ShowAsync();
                                });

                            }
                            else if (PaymentResult.Code == 2)
                            {
                                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await popupnotification.DismissAsync();
                                    popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                    {
                                        loadingBtn.FontSize = Application.Current.Resources["ButtonFontSize"] == null
                                        ? 10 : (double)Application.Current.Resources["ButtonFontSize"];
                                        loadingBtn.IconWidthRequest = Application.Current.Resources["LoadingButtonFontSize"] == null
                                            ? 40 : (double)Application.Current.Resources["LoadingButtonFontSize"];
                                        loadingBtn.IconHeightRequest = Application.Current.Resources["LoadingButtonFontSize"] == null
                                            ? 40 : (double)Application.Current.Resources["LoadingButtonFontSize"];

                                        return loadingBtn;
                                    });
                                    await popupnotification.ShowAsync();
                                });
#if !DEBUG
                                Service_.CheckUserSession(Username, Password, AppVersion, AppVersionCode, HashDeviceID, deviceBrand, deviceModel);
#endif

                                var CurrentPayment = TransferHistory.GetLastTransferHistory();
                                if (CurrentPayment != null)
                                {
                                    var StatusResult = Service_.GetTransferStatus2(Username, Password, HashDeviceID, CurrentPayment.CoreId);
                                    if (StatusResult.BankReferenceNumber != 0 && StatusResult.SadadHTransId != Guid.Empty)
                                    {
                                        TransferHistoryAttempt Attempt = new TransferHistoryAttempt
                                        {
                                            Id = Guid.NewGuid(),
                                            NetworkStatus = true,
                                            IsSuccessful = true,
                                            PopUpKey = 0,
                                            Message = "Received a success response from server",
                                        };
                                        CurrentPayment.BankReferenceNumber = StatusResult.BankReferenceNumber;
                                        CurrentPayment.SadadHTransId = StatusResult.SadadHTransId;
                                        CurrentPayment.IsSuccessful = true;
                                        CurrentPayment.State = 10;
                                        CurrentPayment.StateDesc = "";
                                        CurrentPayment.TransactionResult = "1";
                                        Attempt.TransferHistoryIDId = CurrentPayment.Id;
                                        CurrentPayment.Save();
                                        Attempt.Save();
                                        MainThread.BeginInvokeOnMainThread(async () =>
                                        {
                                            await popupnotification.DismissAsync();
                                            popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                            {
                                                okBtn.FontSize = Application.Current.Resources["ButtonFontSize"] == null ? 10 : (double)Application.Current.Resources["ButtonFontSize"];
                                                okBtn.IconWidthRequest = Application.Current.Resources["OkButtonFontSize"] == null ? 40 : (double)Application.Current.Resources["OkButtonFontSize"];
                                                okBtn.IconHeightRequest = Application.Current.Resources["OkButtonFontSize"] == null ? 40 : (double)Application.Current.Resources["OkButtonFontSize"];

                                                return okBtn;
                                            });
                                            await popupnotification.ShowAsync();


                                        });

                                    }
                                    else
                                    {

                                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await popupnotification.DismissAsync();
                                            popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                            {
                                                failedBtn.FontSize = Application.Current.Resources["ButtonFontSize"] == null ? 10 : (double)Application.Current.Resources["ButtonFontSize"];
                                                failedBtn.IconWidthRequest = Application.Current.Resources["OkButtonFontSize"] == null ? 40 : (double)Application.Current.Resources["OkButtonFontSize"];
                                                failedBtn.IconHeightRequest = Application.Current.Resources["OkButtonFontSize"] == null ? 40 : (double)Application.Current.Resources["OkButtonFontSize"];

                                                return failedBtn;
                                            });
                                            await popupnotification.ShowAsync();
                                        });
                                    }

                                }
                                else
                                {
                                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await popupnotification.DismissAsync();
                                        popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                        {
                                            failedBtn.FontSize = Application.Current.Resources["ButtonFontSize"] == null ? 10 : (double)Application.Current.Resources["ButtonFontSize"];
                                            failedBtn.IconWidthRequest = Application.Current.Resources["OkButtonFontSize"] == null ? 40 : (double)Application.Current.Resources["OkButtonFontSize"];
                                            failedBtn.IconHeightRequest = Application.Current.Resources["OkButtonFontSize"] == null ? 40 : (double)Application.Current.Resources["OkButtonFontSize"];

                                            return failedBtn;
                                        });
                                        await popupnotification.ShowAsync();
                                    });
                                }

                            }
                            else if (PaymentResult.Code == 3)
                            {

                            }
                            else if (PaymentResult.Code == 4)
                            {
                                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await popupnotification.DismissAsync();
                                    popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                    {
                                        SessionExpiredBtn.FontSize = Application.Current.Resources["ButtonFontSize"] == null
                                        ? 10 : (double)Application.Current.Resources["ButtonFontSize"];
                                        SessionExpiredBtn.IconWidthRequest = Application.Current.Resources["LoadingButtonFontSize"] == null
                                            ? 40 : (double)Application.Current.Resources["LoadingButtonFontSize"];
                                        SessionExpiredBtn.IconHeightRequest = Application.Current.Resources["LoadingButtonFontSize"] == null
                                            ? 40 : (double)Application.Current.Resources["LoadingButtonFontSize"];
                                        return SessionExpiredBtn;
                                    });
                                    await popupnotification.ShowAsync();
                                });

                            }
                            else
                            {
                                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await popupnotification.DismissAsync();
                                    popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                    {
                                        ServerConnectionFailedBtn.FontSize = Application.Current.Resources["ButtonFontSize"] == null
                                        ? 10 : (double)Application.Current.Resources["ButtonFontSize"];
                                        ServerConnectionFailedBtn.IconWidthRequest = Application.Current.Resources["LoadingButtonFontSize"] == null
                                            ? 40 : (double)Application.Current.Resources["LoadingButtonFontSize"];
                                        ServerConnectionFailedBtn.IconHeightRequest = Application.Current.Resources["LoadingButtonFontSize"] == null
                                            ? 40 : (double)Application.Current.Resources["LoadingButtonFontSize"];
                                        return ServerConnectionFailedBtn;
                                    });
                                    await popupnotification.ShowAsync();
                                });
                            }
                        }
                        catch
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                            });
                        }
                        finally
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                Btn_SubmitIndicator.IsVisible = false;
                                Btn_SubmitIndicator.IsBusy = false;
                                Btn_Submit.IsEnabled = true;
                                Btn_SubmitLabel.IsVisible = true;
                            });
                        }
                    }
                }
                catch
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    });
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Btn_SubmitIndicator.IsVisible = false;
                    Btn_SubmitIndicator.IsBusy = false;
                    Btn_Submit.IsEnabled = true;
                    Btn_SubmitLabel.IsVisible = true;
                });
            });
            th.Start();
        }
    }
}
