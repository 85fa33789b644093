// Left out of the build (SolvoVia.csproj, Repeats): moved from Galridex_Archive_BillReciption.xaml.cs. The
// picture and text receipt through LQ_GetThumbnail and LQ_GetReceiptText (found nowhere); the page shares both receipts
// through GalridexWBS.Report_BillPayment (Galridex_Archive_BillReciption.Share.cs).
using System;
using System.IO;
using SolvoVia.Models;
using SolvoVia.ViewModels;
using FormsControls.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using SolvoVia.Models.Galridex;
using SolvoVia.Models.DigiNo;
using SolvoVia.Views.History;
using NodaTime;
using NodaTime.Text;
using RestSharp;
using DNTPersianUtils.Core;
using Xamarin.Forms.Internals;
using SolvoVia.Resources;
using System.Globalization;
using System.Threading;
using Xamarin.Essentials;

namespace SolvoVia.Views.archive
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)] 
    public partial class Galridex_Archive_BillReciption:AnimationPage 
	{
        /// <summary>
        /// Fetches the picture receipt for SourceId on a separate thread and shows it, or a
        /// message, in popupnotification. There are four outcomes: a non-empty BASE64ImageData
        /// value becomes an image; a missing or empty value gives not-found text; a null result
        /// gives general error text; an exception gives retry text. Each outcome re-enables the
        /// button, restarts LogoutTimer, hides the indicator and opens the popup on the main
        /// thread.
        /// </summary>
        private void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            // The session countdown is stopped while the receipt is fetched, and starts again when
            // the result is shown: closing the popup does not raise Appearing.
            LogoutTimer.Stop();
            // The button is disabled and its labels hidden while the indicator spins, so a second
            // tap cannot start another fetch before this one finishes.
            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;
            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;

            // The async lambda is passed as the thread start, so the thread runs it only up to the
            // first await; the rest continues wherever the awaited task resumes. The try inside
            // the lambda still covers exceptions thrown by GetThumbnail.
            Thread thread = new Thread(async () =>
            {
                try
                {
                    LQ_GetThumbnail pic = new LQ_GetThumbnail(SourceId);
                    var jsonpic = await pic.GetThumbnail();

                    // Controls and the popup must be changed on the main thread, so all handling
                    // of the result is queued there.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (jsonpic != null)
                        {
                            // The image is used only when the key is present and its value does
                            // not equal an empty string; otherwise the not-found text is shown.
                            if (jsonpic.ContainsKey("BASE64ImageData") && !jsonpic["BASE64ImageData"].Equals(""))
                            {
                                // The value is read as Base64 text and decoded into the raw image
                                // bytes.
                                byte[] decodedBytes =
                                    Convert.FromBase64String(jsonpic["BASE64ImageData"].ToString());
                                // The factory opens a new MemoryStream over the same bytes on each
                                // call, so the image can be read again whenever the source asks
                                // for it.
                                var streamSource = ImageSource.FromStream(() => new MemoryStream(decodedBytes));
                                // Each branch sets the same popup look: two buttons, slide-in from
                                // the top, a close button and the same accept text. Only
                                // ContentTemplate differs between branches.
                                popupnotification.PopupView.AppearanceMode =
                                    Syncfusion.XForms.PopupLayout.AppearanceMode.TwoButton;
                                popupnotification.PopupView.AnimationMode =
                                    Syncfusion.XForms.PopupLayout.AnimationMode.SlideOnTop;
                                popupnotification.PopupView.AcceptButtonText = "بازگشت";
                                popupnotification.PopupView.ShowCloseButton = true;
                                // The template builds a new Image from the shared source each time
                                // the popup creates its content.
                                popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                    {
                                        Image img = new Image();
                                        img.Source = streamSource;
                                        return img;
                                    }
                                );
                            }
                            else
                            {
                                popupnotification.PopupView.AppearanceMode =
                                    Syncfusion.XForms.PopupLayout.AppearanceMode.TwoButton;
                                popupnotification.PopupView.AnimationMode =
                                    Syncfusion.XForms.PopupLayout.AnimationMode.SlideOnTop;
                                popupnotification.PopupView.AcceptButtonText = "بازگشت";
                                popupnotification.PopupView.ShowCloseButton = true;
                                popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                    {
                                        Label lbl = new Label();
                                        lbl.Text = "رسید تصویری مربوط به تراکنش موردنظر یافت نشد.";
                                        lbl.FontSize = 17;
                                        lbl.TextColor = Color.Black;
                                        lbl.HorizontalTextAlignment = TextAlignment.Center;
                                        return lbl;
                                    }
                                );
                            }
                        }
                        else
                        {
                            // A null result from GetThumbnail is treated as a failed call and
                            // shows the general error text.
                            popupnotification.PopupView.AppearanceMode =
                                Syncfusion.XForms.PopupLayout.AppearanceMode.TwoButton;
                            popupnotification.PopupView.AnimationMode =
                                Syncfusion.XForms.PopupLayout.AnimationMode.SlideOnTop;
                            popupnotification.PopupView.AcceptButtonText = "بازگشت";
                            popupnotification.PopupView.ShowCloseButton = true;
                            popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                {
                                    Label lbl = new Label();
                                    lbl.Text = "خطای رخ داده است !";
                                    lbl.FontSize = 17;
                                    lbl.TextColor = Color.Black;
                                    lbl.HorizontalTextAlignment = TextAlignment.Center;
                                    return lbl;
                                }
                            );
                        }

                        // Restores the button, indicator and labels and restarts the timer,
                        // undoing the setup done at the start of the click.
                        Btn_Getpic.IsEnabled = true;
                        LogoutTimer.Start();
                        Btn_GetpicIndicator.IsBusy = false;
                        Btn_GetpicIndicator.IsVisible = false;
                        Btn_Getpic_LB1.IsVisible = true;
                        Btn_Getpic_LB2.IsVisible = true;

                        // Opened last, after ContentTemplate is set, so the popup shows the
                        // content chosen above.
                        popupnotification.IsOpen = true;
                    });
                }
                catch (Exception ex)
                {
                    // Anything thrown while creating the request or awaiting it lands here. The
                    // popup gets the retry text, and the controls are restored exactly as on
                    // success.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        popupnotification.PopupView.AppearanceMode =
                            Syncfusion.XForms.PopupLayout.AppearanceMode.TwoButton;
                        popupnotification.PopupView.AnimationMode =
                            Syncfusion.XForms.PopupLayout.AnimationMode.SlideOnTop;
                        popupnotification.PopupView.AcceptButtonText = "بازگشت";
                        popupnotification.PopupView.ShowCloseButton = true;
                        popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                            {
                                Label lbl = new Label();
                                lbl.Text = "لطفا طبق چک لیست مراحل ثبت را انجام داده و مجددا تلاش فرمایید";
                                lbl.FontSize = 17;
                                lbl.TextColor = Color.Black;
                                lbl.HorizontalTextAlignment = TextAlignment.Center;
                                return lbl;
                            }
                        );

                        Btn_Getpic.IsEnabled = true;
                        LogoutTimer.Start();
                        Btn_GetpicIndicator.IsBusy = false;
                        Btn_GetpicIndicator.IsVisible = false;
                        Btn_Getpic_LB1.IsVisible = true;
                        Btn_Getpic_LB2.IsVisible = true;

                        popupnotification.IsOpen = true;
                    });
                }
            });
            // Starting the thread lets the handler return at once, leaving the UI responsive while
            // the indicator spins.
            thread.Start();
        }

        /// <summary>
        /// Same flow as Btn_Getpic_Clicked, but for the text receipt: LQ_GetReceiptText is asked
        /// for SourceId, and a non-empty Receipt value is shown as text. The receipt uses size 13
        /// with start alignment, while the messages use size 17, centered.
        /// </summary>
        private void Btn_GetText_Clicked(object sender, EventArgs e)
        {
            // The timer is stopped for the same reason as in Btn_Getpic_Clicked and is restarted
            // in every outcome below.
            LogoutTimer.Stop();
            Btn_GetTextIndicator.IsVisible = true;
            Btn_GetTextIndicator.IsBusy = true;
            Btn_GetText.IsEnabled = false;
            Btn_GetText_LB1.IsVisible = false;
            Btn_GetText_LB2.IsVisible = false;

            // As in the picture fetch, this thread runs the async lambda up to its first await;
            // the try still covers a failing GetReceiptText.
            Thread thread = new Thread(async () =>
            {
                try
                {
                    LQ_GetReceiptText lQ_GetReceiptText = new LQ_GetReceiptText(SourceId);
                    var jsonpic = await lQ_GetReceiptText.GetReceiptText();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (jsonpic != null)
                        {
                            // The key must exist and its value must not equal an empty string; a
                            // missing or empty receipt gives the not-found text.
                            if (jsonpic.ContainsKey("Receipt") && !jsonpic["Receipt"].Equals(""))
                            {
                                popupnotification.PopupView.AppearanceMode =
                                    Syncfusion.XForms.PopupLayout.AppearanceMode.TwoButton;
                                popupnotification.PopupView.AnimationMode =
                                    Syncfusion.XForms.PopupLayout.AnimationMode.SlideOnTop;
                                popupnotification.PopupView.AcceptButtonText = "بازگشت";
                                popupnotification.PopupView.ShowCloseButton = true;
                                popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                    {
                                        Label lbl = new Label();
                                        // The label shows the receipt value's string form exactly
                                        // as returned, without trimming or reformatting.
                                        lbl.Text = jsonpic["Receipt"].ToString();
                                        lbl.FontSize = 13;
                                        lbl.TextColor = Color.Black;
                                        lbl.HorizontalTextAlignment = TextAlignment.Start;
                                        return lbl;
                                    }
                                );
                            }
                            else
                            {
                                popupnotification.PopupView.AppearanceMode =
                                    Syncfusion.XForms.PopupLayout.AppearanceMode.TwoButton;
                                popupnotification.PopupView.AnimationMode =
                                    Syncfusion.XForms.PopupLayout.AnimationMode.SlideOnTop;
                                popupnotification.PopupView.AcceptButtonText = "بازگشت";
                                popupnotification.PopupView.ShowCloseButton = true;
                                popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                    {
                                        Label lbl = new Label();
                                        lbl.Text = "رسید متنی مربوط به تراکنش موردنظر یافت نشد.";
                                        lbl.FontSize = 17;
                                        lbl.TextColor = Color.Black;
                                        lbl.HorizontalTextAlignment = TextAlignment.Center;
                                        return lbl;
                                    }
                                );
                            }
                        }
                        else
                        {
                            // A null result is handled as a failed call with the general error
                            // text, as for the picture.
                            popupnotification.PopupView.AppearanceMode =
                                Syncfusion.XForms.PopupLayout.AppearanceMode.TwoButton;
                            popupnotification.PopupView.AnimationMode =
                                Syncfusion.XForms.PopupLayout.AnimationMode.SlideOnTop;
                            popupnotification.PopupView.AcceptButtonText = "بازگشت";
                            popupnotification.PopupView.ShowCloseButton = true;
                            popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                                {
                                    Label lbl = new Label();
                                    lbl.Text = "خطای رخ داده است !";
                                    lbl.FontSize = 17;
                                    lbl.TextColor = Color.Black;
                                    lbl.HorizontalTextAlignment = TextAlignment.Center;
                                    return lbl;
                                }
                            );
                        }

                        // Controls are restored and the timer restarted before the popup opens.
                        Btn_GetText.IsEnabled = true;
                        LogoutTimer.Start();
                        Btn_GetTextIndicator.IsBusy = false;
                        Btn_GetTextIndicator.IsVisible = false;
                        Btn_GetText_LB1.IsVisible = true;
                        Btn_GetText_LB2.IsVisible = true;

                        popupnotification.IsOpen = true;
                    });
                }
                catch (Exception ex)
                {
                    // An exception from the request gives the retry text and the same restoring of
                    // the controls.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        popupnotification.PopupView.AppearanceMode =
                            Syncfusion.XForms.PopupLayout.AppearanceMode.TwoButton;
                        popupnotification.PopupView.AnimationMode =
                            Syncfusion.XForms.PopupLayout.AnimationMode.SlideOnTop;
                        popupnotification.PopupView.AcceptButtonText = "بازگشت";
                        popupnotification.PopupView.ShowCloseButton = true;
                        popupnotification.PopupView.ContentTemplate = new DataTemplate(() =>
                            {
                                Label lbl = new Label();
                                lbl.Text = "لطفا طبق چک لیست مراحل ثبت را انجام داده و مجددا تلاش فرمایید";
                                lbl.FontSize = 17;
                                lbl.TextColor = Color.Black;
                                lbl.HorizontalTextAlignment = TextAlignment.Center;
                                return lbl;
                            }
                        );

                        Btn_GetText.IsEnabled = true;
                        LogoutTimer.Start();
                        Btn_GetTextIndicator.IsBusy = false;
                        Btn_GetTextIndicator.IsVisible = false;
                        Btn_GetText_LB1.IsVisible = true;
                        Btn_GetText_LB2.IsVisible = true;

                        popupnotification.IsOpen = true;
                    });
                }
            });
            // The handler returns as soon as the thread starts; all later UI updates arrive
            // through the main-thread queue.
            thread.Start();
        }

    }
}
