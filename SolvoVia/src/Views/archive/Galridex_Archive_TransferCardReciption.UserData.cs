// Left out of the build (SolvoVia.csproj, Repeats): moved from Galridex_Archive_TransferCardReciption.xaml.cs.
// The picture and text receipt through the phone's local userdata.db (UserCard, UserAccount), FileServices, ImagingService,
// LoadingPage, PrintService and ApplicationLocalization (found nowhere); the page shares both receipts through
// GalridexWBS.Report_CardTransfer (Btn_Getpic_ClickedAsync and Btn_GetText_ClickedAsync in
// Galridex_Archive_TransferCardReciption.Share.cs).
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.DeviceInfo;

using System.Threading;
using System.Globalization;

using Xamarin.Essentials;
using Syncfusion.XForms.PopupLayout;

using System.IO;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using FormsControls.Base;
using System.Timers;
using SolvoVia.Models;
using Syncfusion.ListView.XForms;
using SolvoVia.Services;
using DNTPersianUtils.Core;
using SQLite;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_Archive_TransferCardReciption : AnimationPage
    {
        /// <summary>
        /// Builds the card-to-card picture receipt. The destination card must match exactly one
        /// active, verified UserCard row in the local userdata.db. That row's CardNumber, or its
        /// phone prefix plus the number from index 10, replaces CardDestination. ImagingService
        /// then renders the receipt, which opens on a new modal root LoadingPage; this page leaves
        /// the stack and the image stream is shared as title.jpg. No match, several matches or any
        /// exception shows an alert instead.
        /// </summary>
        void Btn_Getpic_Clicked(object sender, EventArgs e)
        {
            // The timer is stopped while the receipt is produced. The button is disabled and its
            // labels are hidden so a second tap cannot start another thread; every alert path
            // restores them and starts the timer again.
            LogoutTimer.Stop();
            this.Btn_GetpicIndicator.IsVisible = true;
            this.Btn_GetpicIndicator.IsBusy = true;
            this.Btn_Getpic.IsEnabled = false;
            this.Btn_Getpic_LB1.IsVisible = false;
            this.Btn_Getpic_LB2.IsVisible = false;

            Thread mythred = new Thread(async () =>
            {
                try
                {
                    FileServices fileservices = new FileServices();

                    // The database sits in FileServices.FolderPath. sqlite-net's CreateTable makes
                    // each table if it is missing, so the query works on a new file. The
                    // connection is disposed when the using block ends, including on the early
                    // returns.
                    var fileName = Path.Combine(FileServices.FolderPath, "userdata.db");
                    using (SQLiteConnectionWithLock sQLiteCon = new SQLiteConnectionWithLock(new SQLiteConnectionString(fileName, false)))
                    {
                        sQLiteCon.CreateTable<UserCard>();
                        sQLiteCon.CreateTable<UserAccount>();

                        // Every argument is evaluated before SQLite runs. The slices of the
                        // second and third alternatives are taken from CardDestination padded
                        // with zeros to 24 characters, and the 10-digit prefix is parsed as a
                        // long, so an ordinary 16-digit card number is matched by the first
                        // alternative without throwing. The second alternative pads CardNumber
                        // with zeros and keeps its last nine characters, so "12345" becomes
                        // "000012345", then compares slices of that with slices of
                        // CardDestination.
                        string Padded = CardDestination.PadRight(24, '0');
                        // Worked example for CardDestination "1234567890123456". The first pair is
                        // 123456 and the full number. The second group is 123456789, "012345",
                        // "6000" and "000". The third group is 1234567890, "12", "456" and
                        // "00000". int.Parse throws on a non-digit in the first six characters,
                        // and Substring throws when CardDestination is shorter than six. Both land
                        // in the catch below, as does a non-digit in the 9- or 10-character padded
                        // prefixes.
                        var cards = sQLiteCon.Query<UserCard>
                            ("select * from UserCard where   Active=1 and Verify=1 and  ((IIN=? and CardNumber=?) or (IIN=? and substr(SUBSTR('000000000'||CardNumber,1+LENGTH('000000000'||CardNumber) - 9,9),4,6) =? and substr(SUBSTR('000000000'||CardNumber,1+LENGTH('000000000'||CardNumber) - 9,9),5,4) =? and substr(SUBSTR('000000000'||CardNumber,1+LENGTH('000000000'||CardNumber) - 9,9),1,3) =? ) or   (IIN=? and substr(substr(CardNumber, 8, 15), 1, 3)=?  and substr(substr(CardNumber,9, 15), 1, 4)=? and substr(substr(CardNumber,10, 15), 1, 3)=?))  ",
                            int.Parse(CardDestination.Substring(0, 6)), CardDestination,
                            int.Parse(Padded.Substring(0, 9)), Padded.Substring(9, 6), Padded.Substring(15, 4), Padded.Substring(21, 3),
                            long.Parse(Padded.Substring(0, 10)), Padded.Substring(10, 2), Padded.Substring(13, 3), Padded.Substring(17, 5)
                            
                            ).ToList();

                        // Two or more rows means the address book holds the destination more than
                        // once. The error is shown and the handler stops without touching
                        // CardDestination.
                        if (cards.Count > 1)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {

                                await DisplayAlert(UserUtility.ERROR, "کارت مقصد در دفترچه آدرس شما تکراری می باشد. این مشکل به احتمال زیاد به دلیل قدیمی بودن ورژن برنامه می باشد. لطفا برنامه خود را آپدیت نمایید.", "خروج");
                                Btn_GetpicIndicator.IsVisible = false;
                                Btn_GetpicIndicator.IsBusy = false;
                                Btn_Getpic.IsEnabled = true;
                                LogoutTimer.Start();
                                Btn_Getpic_LB1.IsVisible = true;
                                Btn_Getpic_LB2.IsVisible = true;
                            });
                            return;
                        }

                        // Example: a row with BankMobilePrefix "77-1" and CardNumber
                        // "1234567890123456" sets CardDestination to "77" + "123456" = "77123456".
                        // A null or empty prefix sets it to "1234567890123456". A CardNumber
                        // shorter than ten characters makes Substring throw into the catch.
                        if (cards.Count == 1)
                        {
                            var card = cards[0];
                            if(card.BankMobilePrefix==null || card.BankMobilePrefix == "")
                            {
                                this.CardDestination = card.CardNumber;
                            }
                            else
                            {
                                var prefix = card.BankMobilePrefix.Split('-');
                                if (prefix != null && prefix.Length > 0)
                                {
                                    this.CardDestination = prefix[0] + card.CardNumber.Substring(10);
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {

                                        await DisplayAlert(UserUtility.ERROR, "پیشوند تلفن کارت مقصد در حسابتان قابل دسترس نمی باشد.", "خروج");
                                        Btn_GetpicIndicator.IsVisible = false;
                                        Btn_GetpicIndicator.IsBusy = false;
                                        Btn_Getpic.IsEnabled = true;
                                        LogoutTimer.Start();
                                        Btn_Getpic_LB1.IsVisible = true;
                                        Btn_Getpic_LB2.IsVisible = true;
                                    });
                                    return;
                                }
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {

                                await DisplayAlert(UserUtility.ERROR, "کارت مقصد جزو شماره کارت های شما نمی باشد. جهت استفاده از این قابلیت، به پست بانکRاصل شده و دفترچه آدرس خود را ایجاد نمایید.", "خروج");
                                Btn_GetpicIndicator.IsVisible = false;
                                Btn_GetpicIndicator.IsBusy = false;
                                Btn_Getpic.IsEnabled = true;
                                LogoutTimer.Start();
                                Btn_Getpic_LB1.IsVisible = true;
                                Btn_Getpic_LB2.IsVisible = true;
                            });
                            return;
                        }



                    }

                    // Rendering runs in a main-thread delegate, where the task from
                    // GetViewImageStreamAsync is waited on and its result read. A new modal root
                    // page holding a LoadingPage is shown and this page is removed. The report is
                    // then generated from the result's HTML elements and stream, and that same
                    // stream is shared as title.jpg. On this path the button is not restored,
                    // because the page has left the stack.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The CardDestination passed here is the value the lookup above may have
                        // replaced. Lbl_SourceID.Text goes first, alongside SourceId.
                        var t = ImagingService.GetViewImageStreamAsync(Lbl_SourceID.Text, this.RefID, this.SourceId, this.CardDestination, this.DestinationName, this.Price, false, this.Date, this.Description, this.Karmozd, "", this.BankName, "مبدا کارت");
                        t.Wait();
                        myactivity.MyMediaDataModel mdm = t.Result;

                        LoadingPage loadingPage = new LoadingPage(3);
                        AppearingAnimationPage view = new AppearingAnimationPage();
                        // The title joins the localized CardToCardRTC text, the print text, the
                        // current date converted to the Persian calendar with number direction
                        // marks, and NumberDirectionMark.
                        view.Title = ApplicationLocalization.GetLocalizationText("CardToCardRTC") + SolvoVia.Config.GetPrintText() + DateServices.PersianDate.DateHelper.ConvertToPersian(DateTime.Now).WithNumberDirection()+ NumberDirectionMark;
                        view.Content = loadingPage;
                        App.NavigateToModalRootPage(view);

                        Navigation.RemovePage(this);
                        loadingPage.GenerateReportFromHtml(mdm.HtmlElements, true, 5, "title", mdm.MyStream);
                        UserUtility.ShareImage("title.jpg", mdm.MyStream, "نمایش تصویر");

                    });
                }
                catch (Exception exp)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("خطا", exp.Message, "خروج");
                        Btn_GetpicIndicator.IsVisible = false;
                        Btn_GetpicIndicator.IsBusy = false;
                        Btn_Getpic.IsEnabled = true;
                        LogoutTimer.Start();
                        Btn_Getpic_LB1.IsVisible = true;
                        Btn_Getpic_LB2.IsVisible = true;
                    });
                }

            });
            mythred.Start();

        }

        /// <summary>
        /// Builds the card-to-card text receipt. The destination lookup and its alerts are the same
        /// as in Btn_Getpic_Clicked. After the lookup, the rendered text parts become a printable
        /// string. That string is offered through a CopyLine button on a new LoadingPage, and this
        /// page is removed from the stack.
        /// </summary>
        void Btn_GetText_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            this.Btn_GetTextIndicator.IsVisible = true;
            this.Btn_GetTextIndicator.IsBusy = true;
            this.Btn_GetText.IsEnabled = false;
            this.Btn_GetText_LB1.IsVisible = false;
            this.Btn_GetText_LB2.IsVisible = false;

            Thread mythred = new Thread(async () =>
            {
                try
                {
                    FileServices fileservices = new FileServices();

                    var fileName = Path.Combine(FileServices.FolderPath, "userdata.db");
                    using (SQLiteConnectionWithLock sQLiteCon = new SQLiteConnectionWithLock(new SQLiteConnectionString(fileName, false)))
                    {
                        sQLiteCon.CreateTable<UserCard>();
                        sQLiteCon.CreateTable<UserAccount>();

                        // Same query and argument rules as in Btn_Getpic_Clicked.
                        string Padded = CardDestination.PadRight(24, '0');
                        var cards = sQLiteCon.Query<UserCard>
                            ("select * from UserCard where   Active=1 and Verify=1 and  ((IIN=? and CardNumber=?) or (IIN=? and substr(SUBSTR('000000000'||CardNumber,1+LENGTH('000000000'||CardNumber) - 9,9),4,6) =? and substr(SUBSTR('000000000'||CardNumber,1+LENGTH('000000000'||CardNumber) - 9,9),5,4) =? and substr(SUBSTR('000000000'||CardNumber,1+LENGTH('000000000'||CardNumber) - 9,9),1,3) =? ) or   (IIN=? and substr(substr(CardNumber, 8, 15), 1, 3)=?  and substr(substr(CardNumber,9, 15), 1, 4)=? and substr(substr(CardNumber,10, 15), 1, 3)=?))  ",
                            int.Parse(CardDestination.Substring(0, 6)), CardDestination,
                            int.Parse(Padded.Substring(0, 9)), Padded.Substring(9, 6), Padded.Substring(15, 4), Padded.Substring(21, 3),
                            long.Parse(Padded.Substring(0, 10)), Padded.Substring(10, 2), Padded.Substring(13, 3), Padded.Substring(17, 5)

                            ).ToList();

                        if (cards.Count > 1)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {

                                await DisplayAlert(UserUtility.ERROR, "کارت مقصد در دفترچه آدرس شما تکراری می باشد. این مشکل به احتمال زیاد به دلیل قدیمی بودن ورژن برنامه می باشد. لطفا برنامه خود را آپدیت نمایید.", "خروج");
                                Btn_GetTextIndicator.IsVisible = false;
                                Btn_GetTextIndicator.IsBusy = false;
                                Btn_GetText.IsEnabled = true;
                                LogoutTimer.Start();
                                Btn_GetText_LB1.IsVisible = true;
                                Btn_GetText_LB2.IsVisible = true;
                            });
                            return;
                        }

                        if (cards.Count == 1)
                        {
                            var card = cards[0];
                            if (card.BankMobilePrefix == null || card.BankMobilePrefix == "")
                            {
                                this.CardDestination = card.CardNumber;
                            }
                            else
                            {
                                var prefix = card.BankMobilePrefix.Split('-');
                                if (prefix != null && prefix.Length > 0)
                                {
                                    this.CardDestination = prefix[0] + card.CardNumber.Substring(10);
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {

                                        await DisplayAlert(UserUtility.ERROR, "پیشوند تلفن کارت مقصد در حسابتان قابل دسترس نمی باشد.", "خروج");
                                        Btn_GetTextIndicator.IsVisible = false;
                                        Btn_GetTextIndicator.IsBusy = false;
                                        Btn_GetText.IsEnabled = true;
                                        LogoutTimer.Start();
                                        Btn_GetText_LB1.IsVisible = true;
                                        Btn_GetText_LB2.IsVisible = true;
                                    });
                                    return;
                                }
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {

                                await DisplayAlert(UserUtility.ERROR, "کارت مقصد جزو شماره کارت های شما نمی باشد. جهت استفاده از این قابلیت، به پست بانکRاصل شده و دفترچه آدرس خود را ایجاد نمایید.", "خروج");
                                Btn_GetTextIndicator.IsVisible = false;
                                Btn_GetTextIndicator.IsBusy = false;
                                Btn_GetText.IsEnabled = true;
                                LogoutTimer.Start();
                                Btn_GetText_LB1.IsVisible = true;
                                Btn_GetText_LB2.IsVisible = true;
                            });
                            return;
                        }



                    }

                    // As in the picture receipt, the render task is waited on inside the
                    // main-thread delegate, and the CardDestination from the lookup is the one
                    // rendered.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var t = ImagingService.GetViewImageStreamAsync(Lbl_SourceID.Text, this.RefID, this.SourceId, this.CardDestination, this.DestinationName, this.Price, false, this.Date, this.Description, this.Karmozd, "", this.BankName, "مبدا کارت");
                        t.Wait();
                        myactivity.MyMediaDataModel mdm = t.Result;
                        string retstr = "";
                        // A null render result ends the delegate here, before any page is shown.
                        if (mdm == null)
                        {
                            return;
                        }
                        // The string starts with four fixed groups of control characters, each
                        // beginning with (char)27. The print text follows, then the current
                        // Persian date with its direction mark, then a line feed.
                        retstr += "" + (char)27 + (char)64
                        + (char)27 + (char)33 + (char)1
                        + (char)27 + (char)45 + (char)0
                        + (char)27 + (char)77 + (char)0 + SolvoVia.Config.PrintText + DateServices.PersianDate.DateHelper.ConvertToPersian(DateTime.Now).WithNumberDirection() + NumberDirectionMark + (char)10;
                        // The length of the first text part sets the layout. If TextParts[0] is 32
                        // characters, the title is centred in 32 columns and the rules before and
                        // after the parts are 32 characters of '-' and '+'. Each part follows on
                        // its own line.
                        retstr +=
                        PrintService.CenterString("پيامک کارت به کارت", mdm.TextParts[0].Length) + (char)10 + (char)10;
                        retstr +=
                        PrintService.DrawLine(mdm.TextParts[0].Length, '-') + (char)10;
                        foreach (var item in mdm.TextParts)
                        {
                            retstr += item + (char)10;
                        }
                        // The closing rule is followed by a line feed, a carriage return and six
                        // more newlines.
                        retstr +=
                        PrintService.DrawLine(mdm.TextParts[0].Length, '+') + (char)10 + (char)13 + "\n\n\n\n\n\n";
                           

                        // Unlike the picture receipt, this page gets an extra button and uses the
                        // CardToCardNTC title text. The image stream is not shared here.
                        LoadingPage loadingPage = new LoadingPage(3);
                        AppearingAnimationPage view = new AppearingAnimationPage();
                        view.Title = ApplicationLocalization.GetLocalizationText("CardToCardNTC") + SolvoVia.Config.GetPrintText() + DateServices.PersianDate.DateHelper.ConvertToPersian(DateTime.Now).WithNumberDirection()+ NumberDirectionMark;
                        Button btn = new Button();
                        btn.FontSize = FontActComponents.ButtonFontSize;
                        btn.FontFamily = FontActComponents.Fontfamily;
                        btn.TextColor = FontActComponents.FontColorLowPriority;
                        btn.Text = ApplicationLocalization.GetLocalizationText("CopyLine");

                        // The handler captures retstr, which is complete by this point. Each tap
                        // therefore copies the whole receipt text to MainActivity.ClipboardText.
                        btn.Clicked += delegate 
                        {
                            myactivity.MainActivity.ClipboardText = retstr;

                        };

                        loadingPage.AddItemContent(btn);
                        view.Content = loadingPage;
                        App.NavigateToModalRootPage(view);

                        // This page is taken off the stack once the new root is shown, so the
                        // button states are not reset on success.
                        Navigation.RemovePage(this);
                        loadingPage.GenerateReportFromHtml(mdm.HtmlElements, true, 5, "title", mdm.MyStream);

                    });
                }
                catch (Exception exp)
                {
                    // Shows the exception's own message for lookup and parsing failures, restores
                    // the button and starts the timer, as in Btn_Getpic_Clicked.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("خطا", exp.Message, "خروج");
                        Btn_GetTextIndicator.IsVisible = false;
                        Btn_GetTextIndicator.IsBusy = false;
                        Btn_GetText.IsEnabled = true;
                        LogoutTimer.Start();
                        Btn_GetText_LB1.IsVisible = true;
                        Btn_GetText_LB2.IsVisible = true;
                    });
                }

            });
            mythred.Start();
        }

    }
}
