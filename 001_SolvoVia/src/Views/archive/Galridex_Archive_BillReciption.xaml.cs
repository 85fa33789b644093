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
        private string DestinationName;
        private string _BillID;
        private long Price;
        private string _BillName;
        private string Date;
        private string RefID;
        private long Karmozd;
        private string BankName;
        private string SourceId;
        /// <summary>
        /// The culture is pinned so the digits and separators of the amount do not follow the
        /// phone's regional settings.
        /// </summary>
        CultureInfo englishUSCulture = new CultureInfo("en-US");
        private System.Timers.Timer LogoutTimer = new System.Timers.Timer();

        /// <summary>
        /// This fills the labels and the fields from one archive item and starts the session
        /// countdown as soon as the page is built.
        /// </summary>
        public Galridex_Archive_BillReciption(ArchiveListItem archiveItem)
        {
            InitializeComponent();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            // The timer fires once per Start and does not repeat. The logout runs a single time
            // unless something starts the timer again.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            this.Appearing += Galridex_Archive_LocalReciption_Appearing;
            Lbl_SourceID.Text = archiveItem.SourceId;
            SourceId = archiveItem.SourceId;
            Karmozd = (int)archiveItem.Charge;
            Price = (long)archiveItem.Price;
            _BillName = Lbl_BillName.Text = archiveItem.Description;
            _BillID = Lbl_BillID.Text = archiveItem.DestinationId;
            // "n0" with the fixed en-US culture always gives comma grouping and no decimals,
            // whatever the device locale is. For example, 1250000 is shown as "1,250,000".
            Lbl_Price.Text = ((long)archiveItem.Price).ToString("n0", englishUSCulture);
            // Price is divided by 10 to get the toman figure that is spelled out in Persian words.
            // Integer division drops the last digit, so 125005 is read as the words for 12500,
            // followed by the toman suffix.
            Lbl_Price_FA.Text =
                (HumanReadableInteger.NumberToText(((long)archiveItem.Price) / 10, Language.Persian)) + " تومان ";
            Date = Lbl_Datetime.Text = archiveItem.PersianDate;
            // The reference number is cast to long and printed without grouping, so it shows as a
            // plain run of digits.
            RefID = Lbl_refID.Text = ((long)archiveItem.SanadId).ToString();
        }

        private void Galridex_Archive_LocalReciption_Appearing(object sender, EventArgs e)
        {
            // This starts the countdown again when the page shows, because the back, home and
            // receipt buttons all stop it.
            LogoutTimer.Start();
        }

        private void LogoutTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so the navigation has to be moved onto
            // the main thread.
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Galridex_LoginPage galridex_LoginPage = new Galridex_LoginPage();
                // The login page is put below the current root, and then everything above it is
                // popped. For example, [Home, Archive, this] becomes [Login, Home, Archive, this]
                // and then [Login], so no earlier page stays reachable after the timeout.
                Navigation.InsertPageBefore(galridex_LoginPage, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        protected override bool OnBackButtonPressed()
        {
            // The timer is stopped before leaving so it cannot fire after this page has gone.
            // Returning false lets the default back navigation go ahead.
            LogoutTimer.Stop();
            return false;
        }

        private void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            // The session countdown is stopped while the receipt is fetched. It is not restarted
            // here; only the Appearing handler starts it again.
            LogoutTimer.Stop();
            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;
            // The button stays disabled until the response is handled, which prevents a second
            // overlapping request for the same receipt. Every branch below enables it again.
            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;

            // The request runs off the UI thread. All control changes after it are sent back
            // through Device.BeginInvokeOnMainThread.
            Thread thread = new Thread(async () =>
            {
                try
                {
                    // The archived item's SourceId is the only key sent for the image receipt.
                    LQ_GetThumbnail pic = new LQ_GetThumbnail(SourceId);
                    var jsonpic = await pic.GetThumbnail();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // There are three outcomes. A null response shows a generic error. A
                        // missing or empty image field shows the "not found" message. Anything
                        // else shows the decoded image.
                        if (jsonpic != null)
                        {
                            if (jsonpic.ContainsKey("BASE64ImageData") && !jsonpic["BASE64ImageData"].Equals(""))
                            {
                                byte[] decodedBytes =
                                    Convert.FromBase64String(jsonpic["BASE64ImageData"].ToString());
                                // The factory closes over the decoded bytes, so every time the
                                // image asks for a stream it gets a new MemoryStream starting at
                                // position 0.
                                var streamSource = ImageSource.FromStream(() => new MemoryStream(decodedBytes));
                                popupnotification.PopupView.AppearanceMode =
                                    Syncfusion.XForms.PopupLayout.AppearanceMode.TwoButton;
                                popupnotification.PopupView.AnimationMode =
                                    Syncfusion.XForms.PopupLayout.AnimationMode.SlideOnTop;
                                popupnotification.PopupView.AcceptButtonText = "بازگشت";
                                popupnotification.PopupView.ShowCloseButton = true;
                                // The template builds the popup content when the popup is shown.
                                // This branch puts the decoded image inside it.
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

                        // The button and indicator are restored in the same main-thread callback,
                        // before the popup opens, so the page is usable again when the popup
                        // closes.
                        Btn_Getpic.IsEnabled = true;
                        Btn_GetpicIndicator.IsBusy = false;
                        Btn_GetpicIndicator.IsVisible = false;
                        Btn_Getpic_LB1.IsVisible = true;
                        Btn_Getpic_LB2.IsVisible = true;

                        // The popup is opened only after its ContentTemplate has been assigned in
                        // the branch above, so it shows the content for this response.
                        popupnotification.IsOpen = true;
                    });
                }
                catch (Exception ex)
                {
                    popupnotification.PopupView.AppearanceMode =
                        Syncfusion.XForms.PopupLayout.AppearanceMode.TwoButton;
                    popupnotification.PopupView.AnimationMode =
                        Syncfusion.XForms.PopupLayout.AnimationMode.SlideOnTop;
                    popupnotification.PopupView.AcceptButtonText = "بازگشت";
                    popupnotification.PopupView.ShowCloseButton = true;
                    // This fallback message is prepared for any exception raised while building or
                    // awaiting the request.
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

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Btn_Getpic.IsEnabled = true;
                        Btn_GetpicIndicator.IsBusy = false;
                        Btn_GetpicIndicator.IsVisible = false;
                        Btn_Getpic_LB1.IsVisible = true;
                        Btn_Getpic_LB2.IsVisible = true;

                        popupnotification.IsOpen = true;
                    });
                }
            });
            thread.Start();
        }

        private void Btn_GetText_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_GetTextIndicator.IsVisible = true;
            Btn_GetTextIndicator.IsBusy = true;
            Btn_GetText.IsEnabled = false;
            Btn_GetText_LB1.IsVisible = false;
            Btn_GetText_LB2.IsVisible = false;

            Thread thread = new Thread(async () =>
            {
                try
                {
                    // The text receipt is requested with the same SourceId as the image receipt.
                    LQ_GetReceiptText lQ_GetReceiptText = new LQ_GetReceiptText(SourceId);
                    var jsonpic = await lQ_GetReceiptText.GetReceiptText();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // This uses the same three outcomes as the image receipt. A null response
                        // is an error, a missing or empty Receipt field means not found, and
                        // otherwise the text is shown.
                        if (jsonpic != null)
                        {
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
                                        // The receipt text is start-aligned in a smaller font so
                                        // its lines keep their layout, unlike the centred status
                                        // messages.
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

                        Btn_GetText.IsEnabled = true;
                        Btn_GetTextIndicator.IsBusy = false;
                        Btn_GetTextIndicator.IsVisible = false;
                        Btn_GetText_LB1.IsVisible = true;
                        Btn_GetText_LB2.IsVisible = true;

                        popupnotification.IsOpen = true;
                    });
                }
                catch (Exception ex)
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

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Btn_GetText.IsEnabled = true;
                        Btn_GetTextIndicator.IsBusy = false;
                        Btn_GetTextIndicator.IsVisible = false;
                        Btn_GetText_LB1.IsVisible = true;
                        Btn_GetText_LB2.IsVisible = true;

                        popupnotification.IsOpen = true;
                    });
                }
            });
            thread.Start();
        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            // This stops the countdown so a logout is never triggered from a page that has already
            // been popped.
            LogoutTimer.Stop();
            this.Navigation.PopAsync();
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            // Going home stops this page's countdown before the stack is cleared down to the root.
            LogoutTimer.Stop();
            this.Navigation.PopToRootAsync();
        }
    }
}
