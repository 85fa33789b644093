/*
 * Two button handlers on this page share a transfer receipt, either as an image or as text. Each
 * handler builds a MobileTransferReception from the page's SourceId, CardDestination,
 * DestinationName, Price, Date, RefID, Karmozd and Description values, plus the stored customer
 * name. The picture handler sends that model to Report_Transfer along with the stored username,
 * password and hashed device id. It writes the returned stream to a .jpg in the cache directory
 * and opens the share sheet on that file. The text handler joins the fields into labelled lines
 * and shares the resulting string. Both show a busy indicator and hide the labels first, then
 * restore them on success or after an error alert.
 */
namespace SolvoVia.Views.archive {
    using System.IO;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class Galridex_Archive_LocalReciption : FormsControls.Base.AnimationPage {
        
        /// <summary>
        /// The button is disabled while this runs, so a second tap cannot start another request
        /// until the success or error path turns it back on.
        /// </summary>
        private async void Btn_Getpic_Clicked(object sender, System.EventArgs e) {
            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;
            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;
            // The service call and the file copy run on a worker thread. The controls and the
            // share sheet are reached through the main thread.
            await Task.Run(() => {
                                try {
                                    GalridexWBS _wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                                    MobileTransferReception _model = new MobileTransferReception();
                                    _model.From = this.SourceId;
                                    _model.To = this.CardDestination;
                                    _model.ToName = this.DestinationName;
                                    // Price is formatted with englishUSCulture, so the result does
                                    // not follow the device culture. No grouping format is given
                                    // here, unlike the text receipt.
                                    _model.Money = this.Price.ToString(englishUSCulture);
                                    // PDate and TransferDatetime both take the same Date value.
                                    _model.PDate = this.Date;
                                    _model.TransferRefrence = this.RefID;
                                    _model.TransferDatetime = this.Date;
                                    _model.karmozd = this.Karmozd.ToString();
                                    _model.Description = this.Description;
                                    _model.CustomerFullName = SolvoVia.Helper.Settings.CustomerName;
                                    // This is a blocking call on the worker thread. Any exception
                                    // from it, from the cast below or from the file write goes to
                                    // the catch block.
                                    var returnstream = _wbs.Report_Transfer(SolvoVia.Helper.Settings.Username, SolvoVia.Helper.Settings.Password, SolvoVia.Helper.Settings.HashDeviceID, _model);
                                    var memoryStream = ((System.IO.MemoryStream)(returnstream));
                                    // A new Guid on every tap gives each image its own name, so an
                                    // earlier file is not overwritten.
                                    string fileName = Path.Combine(FileSystem.CacheDirectory, string.Format("{0}.jpg", System.Guid.NewGuid()));
                                    // FileMode.Create creates or truncates the file. The using
                                    // block closes it before the share sheet is posted, so the
                                    // image is fully written when it is shared.
                                    using (System.IO.FileStream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Create)) {
                                        // CopyTo reads from the stream's current position to its
                                        // end.
                                        memoryStream.CopyTo(fileStream);
                                    }
                                    // The controls are restored in a separately posted action that
                                    // is queued before the share. The button therefore comes back
                                    // even while the share sheet is still open.
                                    MainThread.BeginInvokeOnMainThread(() => {
                                            Btn_GetpicIndicator.IsVisible = false;
                                            Btn_GetpicIndicator.IsBusy = false;
                                            Btn_Getpic.IsEnabled = true;
                                            Btn_Getpic_LB1.IsVisible = true;
                                            Btn_Getpic_LB2.IsVisible = true;
                                        });
                                    MainThread.BeginInvokeOnMainThread(async () => {
                                            // ShareFile gets only the cache path. The page Title
                                            // becomes the share sheet's title.
                                            await Share.RequestAsync(new ShareFileRequest
                                            {
                                                Title = this.Title,
                                                File = new ShareFile(fileName),
                                            });
                                        });
                                }
                                catch {
                                    // The alert is awaited first, so the indicator keeps spinning
                                    // and the button stays disabled until the user dismisses the
                                    // alert.
                                    MainThread.BeginInvokeOnMainThread(async () => {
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
        /// No service call is made here. The model is filled only to reuse its fields when building
        /// the text.
        /// </summary>
        private async void Btn_GetText_Clicked(object sender, System.EventArgs e) {
            Btn_GetTextIndicator.IsVisible = true;
            Btn_GetTextIndicator.IsBusy = true;
            Btn_GetText.IsEnabled = false;
            Btn_GetText_LB1.IsVisible = false;
            Btn_GetText_LB2.IsVisible = false;
            await Task.Run(() => {
                        // The whole body is posted back to the main thread, so the string building
                        // and the share both run there. Task.Run only does the posting, and the
                        // await above completes once the action is queued, not when sharing
                        // finishes.
                        Device.BeginInvokeOnMainThread(async () => {
                                try {
                                    MobileTransferReception _model = new MobileTransferReception();
                                    _model.From = this.SourceId;
                                    _model.To = this.CardDestination;
                                    _model.ToName = this.DestinationName;
                                    // The n0 format groups digits and drops decimals, using the
                                    // englishUSCulture separators. For example, 1234567 with a
                                    // comma separator becomes 1,234,567, which is then followed by
                                    // a fixed suffix.
                                    _model.Money = (this.Price.ToString("n0", this.englishUSCulture) + " ریال ");
                                    _model.PDate = this.Date;
                                    _model.TransferRefrence = this.RefID;
                                    _model.TransferDatetime = this.Date;
                                    _model.karmozd = this.Karmozd.ToString();
                                    _model.Description = this.Description;
                                    _model.CustomerFullName = SolvoVia.Helper.Settings.CustomerName;
                                    // The text starts with Config.CompanyName, then adds one
                                    // labelled line per field, each ending in a newline, so it
                                    // ends with a trailing newline after the description. A null
                                    // field concatenates as an empty string, so its label still
                                    // appears.
                                    string Reception = (Config.CompanyName + "\n");
                                    Reception = (Reception + ("نام واریز کننده: " + (_model.CustomerFullName + "\n")));
                                    Reception = (Reception + ("حساب مبدا: " + (_model.From + "\n")));
                                    Reception = (Reception + ("حساب مقصد: " + (_model.To + "\n")));
                                    Reception = (Reception + ("نام گیرنده: " + (_model.ToName + "\n")));
                                    Reception = (Reception + ("مبلغ: " + (_model.Money + "\n")));
                                    Reception = (Reception + ("تاریخ انتقال: " + (_model.TransferDatetime + "\n")));
                                    Reception = (Reception + ("کد رهگیری: " + (_model.TransferRefrence + "\n")));
                                    Reception = (Reception + ("توضیحات: " + (_model.Description + "\n")));
                                    // As in the picture handler, restoring the controls is queued
                                    // before the share request.
                                    MainThread.BeginInvokeOnMainThread(() => {
                                            Btn_GetTextIndicator.IsVisible = false;
                                            Btn_GetTextIndicator.IsBusy = false;
                                            Btn_GetText.IsEnabled = true;
                                            Btn_GetText_LB1.IsVisible = true;
                                            Btn_GetText_LB2.IsVisible = true;
                                        });
                                    MainThread.BeginInvokeOnMainThread(async () => {
                                            await Share.RequestAsync(new ShareTextRequest
                                            {
                                                Text = Reception,
                                                Title = "رسید انتقال وجه",
                                            });
                                        });
                                }
                                catch {
                                    // This error path mirrors the picture handler: the controls
                                    // are restored only after the alert closes.
                                    MainThread.BeginInvokeOnMainThread(async () => {
                                            await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                                            Btn_GetTextIndicator.IsVisible = false;
                                            Btn_GetTextIndicator.IsBusy = false;
                                            Btn_GetText.IsEnabled = true;
                                            Btn_GetText_LB1.IsVisible = true;
                                            Btn_GetText_LB2.IsVisible = true;
                                        });
                                }
                            });
                    });
        }
    }
}
