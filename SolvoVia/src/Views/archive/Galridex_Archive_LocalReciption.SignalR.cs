// Left out of the build (SolvoVia.csproj, Repeats): moved from Galridex_Archive_LocalReciption.xaml.cs. The
// picture and text receipt through SignalRClient, GlobalVariables, CryptoHelper, ViewPage and RecieptPopup (found
// nowhere); the page shares both receipts through GalridexWBS.Report_Transfer (Galridex_Archive_LocalReciption.Share.cs).
using SolvoVia.ServiceRefrence;
using SolvoVia.Utilities;
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using System;
using System.Timers;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.PopupLayout;
using System.Linq;
using SolvoVia.Utilities.Sqlite.Tables;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_Archive_LocalReciption : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Shows the picture receipt for RefID. When the app package holds an asset named after
        /// RefID, that PNG is shown in an ImagePopup. Otherwise the document is requested over
        /// SignalR through Pos_ShowSanadById and this worker thread waits twice for replies. The
        /// results left in GlobalVariables supply Price and BankName, and the receipt opens as a
        /// web page: a built URL on UWP, or a receipt.htm file on other platforms.
        /// </summary>
        private void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            // The session timer is stopped for the duration of the request, so a slow server reply
            // cannot log the user out mid-fetch. The finally blocks start it again. Controls are
            // changed and pages pushed on the main thread only.
            LogoutTimer.Stop();
            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;
            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;

            // The async lambda runs on this new thread up to its first pending await, then
            // continues on whatever thread resumes it. Every control change is therefore sent to
            // the main thread.
            Thread t = new System.Threading.Thread(async () =>
            {
                try
                {
                    // For RefID 8841 the asset checked is Reciption_8841, and the file opened
                    // later is Reciption_8841.png.
                    string imageName = $@"Reciption_{RefID}";
                    bool IsFileAvalible = await App.Current.MainPage.AssetsFileExists(Value: imageName);
                    // The inner try covers everything after the asset check, and the outer try
                    // covers the check itself. Both catches print the exception, show the same
                    // system-error alert and put the button back.
                    try
                    {

                        if (!IsFileAvalible)
                        {
                            System.Globalization.CultureInfo cinfo = new System.Globalization.CultureInfo("en-US");
                            await SignalRClient.CreateHubConnection();
                            // The payload is one string, "$1$" + RefID + "||". For RefID 8841 it
                            // is "$1$8841||", and the list is concatenated straight back into that
                            // string.
                            List<string> inputParams = new List<string>
                            {
                                "$1$" + this.RefID + "||",
                            };

                            var rut = string.Concat(inputParams);

                            // msgToWait names the message the shared ws object should wait for. It
                            // is set before Hello is sent, so the name is already in place by the
                            // time a reply can arrive. The first wait is for "Image_" + RefID.
                            GlobalVariables.ws.msgToWait = "Image_" + this.RefID;

                            // Only the result "OK" leads to a wait. Any other string leaves
                            // Wait_Result false and takes the path below, which shows an error
                            // message and sends Pos_CloseSignalRTimer with an empty payload.
                            string result = await SignalRClient.Hello(rut, "Pos_ShowSanadById");
                            bool Wait_Result = false;
                            if (result == "OK")
                                Wait_Result = GlobalVariables.ws.SuspendCurrentThread();


                            if (Wait_Result == false)
                            {
                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    App.Current.MainPage.DisplayErrorMessage("زمان خواندن پیام برای شما به پایان رسیده است، لطفا گزینه پیدا کردن رسید را اجرا نمایید");

                                    Btn_GetpicIndicator.IsVisible = false;
                                    Btn_GetpicIndicator.IsBusy = false;
                                    Btn_Getpic.IsEnabled = true;
                                    Btn_Getpic_LB1.IsVisible = true;
                                    Btn_Getpic_LB2.IsVisible = true;
                                });

                                await SignalRClient.Hello("", "Pos_CloseSignalRTimer");
                                return;
                            }

                            // The second wait is for "OK_Pos_ShowSanadById". Its failure is
                            // reported with a warning toast instead of the error message, and the
                            // server timer is closed the same way before returning.
                            GlobalVariables.ws.msgToWait = "OK_Pos_ShowSanadById";
                            if (result == "OK")
                                Wait_Result = GlobalVariables.ws.SuspendCurrentThread();
                            else
                                Wait_Result = false;

                            if (Wait_Result == false)
                            {
                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    App.Current.MainCustomToast(Title: "هشدار : ", message: "امکان دریافت اطلاعات حسابی که این تراکنش به آن واریز شده، وجود ندارد لطفا بعدا تلاش مجدد خود را امتحان نمایید", infoStatus: 2, contentHight: 130);
                                    Btn_GetpicIndicator.IsVisible = false;
                                    Btn_GetpicIndicator.IsBusy = false;
                                    Btn_Getpic.IsEnabled = true;
                                    Btn_Getpic_LB1.IsVisible = true;
                                    Btn_Getpic_LB2.IsVisible = true;
                                });
                                await SignalRClient.Hello("", "Pos_CloseSignalRTimer");
                                return;
                            }

                            // Both globals are read only after both waits have succeeded. Each is
                            // split on '$'. Field 1 of the document becomes Price, and field 1 of
                            // the account info becomes BankName, each only when there are at least
                            // two fields. Example: "A$250000$B$C" sets Price to 250000. The UWP
                            // branch also reads field 3, so a document with fewer than four fields
                            // throws there and ends in the inner catch.
                            var Galridex_SanadContent = GlobalVariables.Galridex_SanadContent.Split('$');
                            var Galridex_HesabInfoContent = GlobalVariables.Galridex_HesabInfoContent.Split('$');

                            if (Galridex_SanadContent.Length >= 2)
                                Price = Convert.ToInt64(Galridex_SanadContent[1]);

                            if (Galridex_HesabInfoContent.Length >= 2)
                                BankName = Galridex_HesabInfoContent[1];

                            // On UWP the receipt fields are joined with '*' and passed through
                            // CryptoHelper.CompressString and Base64Encode. The result is
                            // URL-encoded and put in the URI's password part, with AppInternalId
                            // as the user part. The page then opens reciption/reciption.html under
                            // that URI. The last joined field is the en-US currency group
                            // separator ",". DestinationName, Description, Date, Karmozd and
                            // SourceId come from the page.
                            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.UWP)
                            {

                                UriBuilder baseUri = new UriBuilder("http://10.27.9.1/");
                                var compressedData = CryptoHelper.Base64Encode(CryptoHelper.CompressString(Galridex_SanadContent[1] + "*" + Galridex_SanadContent[3] + "*" + DestinationName + "*" + CardDestination + "*" + Description + "*" + Date + "*" + RefID + "*" + Karmozd + "*" + BankName + "*" + SourceId + "*" + cinfo.NumberFormat.CurrencyGroupSeparator));
                                baseUri.Password = WebUtility.UrlEncode(compressedData);
                                baseUri.UserName = GlobalVariables.AppInternalId;

                                var url = baseUri + @"reciption/reciption.html";

                                // The push is awaited on the main thread before the button is
                                // restored. The button therefore stays disabled until the receipt
                                // page is on the stack.
                                await MainThread.InvokeOnMainThreadAsync(() => App.Current.MainPage.Navigation.PushAsync(new ViewPage(url)));

                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    Btn_GetpicIndicator.IsVisible = false;
                                    Btn_GetpicIndicator.IsBusy = false;
                                    Btn_Getpic.IsEnabled = true;
                                    Btn_Getpic_LB1.IsVisible = true;
                                    Btn_Getpic_LB2.IsVisible = true;
                                });
                            }
                            else
                            {
                                GlobalVariables.ws.pictureData.ExportToHTML(GlobalVariables.Galridex_SanadContent, DestinationName, Convert.ToInt64(CardDestination), Description, Date, Convert.ToInt64(RefID), Karmozd, BankName, Convert.ToInt64(SourceId));

                                IFileSystem fileSystem = DependencyService.Get<IFileSystem>();
                                string filePath = System.IO.Path.Combine(fileSystem.GetAppDataDirectory(), "receipt.htm");

                                await MainThread.InvokeOnMainThreadAsync(() => App.Current.MainPage.Navigation.PushAsync(new ViewPage(@"file://" + filePath)));

                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    Btn_GetpicIndicator.IsVisible = false;
                                    Btn_GetpicIndicator.IsBusy = false;
                                    Btn_Getpic.IsEnabled = true;
                                    Btn_Getpic_LB1.IsVisible = true;
                                    Btn_Getpic_LB2.IsVisible = true;
                                });
                            }
                        }
                        else
                        {
                            // For a packaged asset, the PNG is opened from the app package and
                            // handed to an ImagePopup through a factory that returns the reader's
                            // base stream. The popup's LblImageNo label, found by name, shows the
                            // asset name.
                            using (Stream stream = await FileSystem.OpenAppPackageFileAsync(imageName + ".png"))
                            {
                                using (StreamReader sr = new StreamReader(stream))
                                {
                                    await MainThread.InvokeOnMainThreadAsync(async () =>
                                    {
                                        ImageSource MyImageSource = ImageSource.FromStream(() => sr.BaseStream);
                                        ImagePopup imagePicturePopUp = new ImagePopup(MyImageSource);

                                        Label LblImageNo = (Label)imagePicturePopUp.FindByName("LblImageNo");
                                        LblImageNo.Text = imageName;

                                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushPopupAsync(imagePicturePopUp);
                                    });
                                }
                            }
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                Btn_GetpicIndicator.IsVisible = false;
                                Btn_GetpicIndicator.IsBusy = false;
                                Btn_Getpic.IsEnabled = true;
                                Btn_Getpic_LB1.IsVisible = true;
                                Btn_Getpic_LB2.IsVisible = true;
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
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
                    finally
                    {
                        LogoutTimer.Start();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                        Btn_GetpicIndicator.IsVisible = false;
                        Btn_GetpicIndicator.IsBusy = false;
                        Btn_Getpic.IsEnabled = true;
                        Btn_Getpic_LB1.IsVisible = true;
                        Btn_Getpic_LB2.IsVisible = true;
                    });
                    LogoutTimer.Start();
                }
                finally { LogoutTimer.Start(); }
            });
            t.Start();
        }

        /// <summary>
        /// Shows the text receipt for RefID. It makes the same two-step SignalR exchange as
        /// Btn_Getpic_Clicked, but it calls Pos_AddToSanadListById and has no asset shortcut. The
        /// result is shown in a RecieptPopup built from field 1 of the document and the page
        /// fields. Each failure path also starts LogoutTimer itself before returning.
        /// </summary>
        private void Btn_GetText_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_GetTextIndicator.IsVisible = true;
            Btn_GetTextIndicator.IsBusy = true;
            Btn_GetText.IsEnabled = false;
            Btn_GetText_LB1.IsVisible = false;
            Btn_GetText_LB2.IsVisible = false;

            Thread t = new System.Threading.Thread(async () =>
            {
                try
                {
                    await SignalRClient.CreateHubConnection();
                    var inputParams = new List<string>
                    {
                        "$1$" + this.RefID + "||",
                    };

                    var rut = string.Concat(inputParams);

                    GlobalVariables.ws.msgToWait = "Image_" + this.RefID;
                    string result = await SignalRClient.Hello(rut, "Pos_AddToSanadListById");

                    bool Wait_Result = false;
                    if (result == "OK")
                        Wait_Result = GlobalVariables.ws.SuspendCurrentThread();

                    // This path starts the logout timer before queuing the UI update, and then the
                    // finally block below starts it again.
                    if (Wait_Result == false)
                    {
                        LogoutTimer.Start();
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            App.Current.MainPage.DisplayErrorMessage("زمان خواندن پیام برای شما به پایان رسیده است، لطفا گزینه پیدا کردن رسید را اجرا نمایید");

                            Btn_GetTextIndicator.IsVisible = false;
                            Btn_GetTextIndicator.IsBusy = false;
                            Btn_GetText.IsEnabled = true;
                            Btn_GetText_LB1.IsVisible = true;
                            Btn_GetText_LB2.IsVisible = true;
                        });

                        await SignalRClient.Hello("", "Pos_CloseSignalRTimer");
                        return;
                    }

                    // The second wait uses the same message name as in Btn_Getpic_Clicked.
                    GlobalVariables.ws.msgToWait = "OK_Pos_ShowSanadById";
                    if (result == "OK")
                        Wait_Result = GlobalVariables.ws.SuspendCurrentThread();
                    else
                        Wait_Result = false;

                    if (Wait_Result == false)
                    {
                        LogoutTimer.Start();
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            App.Current.MainCustomToast(Title: "هشدار : ", message: "امکان دریافت اطلاعات حسابی که این تراکنش به آن واریز شده، وجود ندارد لطفا بعدا تلاش مجدد خود را امتحان نمایید", infoStatus: 2, contentHight: 130);
                            Btn_GetTextIndicator.IsVisible = false;
                            Btn_GetTextIndicator.IsBusy = false;
                            Btn_GetText.IsEnabled = true;
                            Btn_GetText_LB1.IsVisible = true;
                            Btn_GetText_LB2.IsVisible = true;
                        });
                        await SignalRClient.Hello("", "Pos_CloseSignalRTimer");
                        return;
                    }

                    var Galridex_SanadContent = GlobalVariables.Galridex_SanadContent.Split('$');
                    var Galridex_HesabInfoContent = GlobalVariables.Galridex_HesabInfoContent.Split('$');

                    if (Galridex_SanadContent.Length >= 2)
                        Price = Convert.ToInt64(Galridex_SanadContent[1]);

                    if (Galridex_HesabInfoContent.Length >= 2)
                        BankName = Galridex_HesabInfoContent[1];

                    // The en-US group separator is "," whatever the device culture, and it is
                    // passed to the popup as the last argument.
                    CultureInfo cinfo = new CultureInfo("en-US");

                    MainThread.BeginInvokeOnMainThread(() =>
                    {

                        try
                        {
                            RecieptPopup popup = new RecieptPopup(
                                Galridex_SanadContent[1],
                                DestinationName,
                                Convert.ToInt64(CardDestination),
                                Description,
                                Date,
                                Convert.ToInt64(RefID),
                                Karmozd,
                                BankName,
                                Convert.ToInt64(SourceId),
                                cinfo.NumberFormat.CurrencyGroupSeparator
                                );
                            // The push is not awaited. The lines after the try restore the button
                            // as soon as the push has started, whether or not the popup was built.
                            Xamarin.Forms.Application.Current.MainPage.Navigation.PushPopupAsync(popup);
                        }
                        catch (Exception ex)
                        {
                            // A reply with fewer than two fields or a non-numeric number ends here with
                            // the error alert, and the button is restored below.
                            Console.WriteLine(ex);
                            DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                        }
                        Btn_GetTextIndicator.IsVisible = false;
                        Btn_GetTextIndicator.IsBusy = false;
                        Btn_GetText.IsEnabled = true;
                        Btn_GetText_LB1.IsVisible = true;
                        Btn_GetText_LB2.IsVisible = true;
                    });
                }
                catch (Exception ex)
                {
                    // Failures in the connection, in the waits or in parsing Price end here with
                    // the error alert and a restored button.
                    Console.WriteLine(ex);
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                        Btn_GetTextIndicator.IsVisible = false;
                        Btn_GetTextIndicator.IsBusy = false;
                        Btn_GetText.IsEnabled = true;
                        Btn_GetText_LB1.IsVisible = true;
                        Btn_GetText_LB2.IsVisible = true;
                    });
                    LogoutTimer.Start();
                }
                finally { LogoutTimer.Start(); }
            });
            t.Start();

        }

    }
}
