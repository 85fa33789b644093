/*
 * Shows the customer's transfer log as a list of cards, loaded from a web service on a background
 * thread, and lets the user narrow it by type, date range or price range. Each date or price
 * search replaces the single key/value request and calls FillListArchive, which posts its results
 * back to the main thread. The type combo box filters the last loaded list locally, without a new
 * service call. A one-shot session timer is restarted on most user actions; when it fires, it
 * makes the login page the navigation root. Selecting a card opens a receipt page chosen by the
 * item's TokenTypeCode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using Syncfusion.SfNumericTextBox.XForms;
using DNTPersianUtils.Core;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_Archive : FormsControls.Base.AnimationPage
    {

        /// <summary>
        /// The collection bound to the list. It is replaced as a whole rather than changed in
        /// place, so every replacement must be followed by a new assignment to
        /// ListArchiveCard.ItemsSource.
        /// </summary>
        public ObservableCollection<ArchiveListItem> ArchiveListItemModels { get; private set; }
        private ArchiveSearchViewModel _ArchiveSearchViewModel = new ArchiveSearchViewModel();
        /// <summary>
        /// Raw service result from the last completed load. It is stored on the main thread but not
        /// read anywhere in this class.
        /// </summary>
        private List<TblMobileTransferLog> tblMobileTransferLogs = new List<TblMobileTransferLog>();
        /// <summary>
        /// Full mapped result of the last load, before any type filter. The combo box handler
        /// filters this list, so a type change never needs a new service call.
        /// </summary>
        private List<ArchiveListItem> archiveLists = new List<ArchiveListItem>();
        /// <summary>
        /// Key/value pairs sent to the service. Every search clears it first, so only one criterion
        /// (Count, Date or Price) is active at a time.
        /// </summary>
        private List<MobileTransferLogRequest> _MobileTransferLogRequest = new List<MobileTransferLogRequest>();
        /// <summary>
        /// Current combo box selection. Its ID is parsed as a Guid and reused when a date or price
        /// search reloads the list.
        /// </summary>
        private ArchiveType CurrentArchiveType = new ArchiveType();
        /// <summary>
        /// Fixed culture for the date strings and the numeric boxes, so their text does not depend
        /// on the device's current culture.
        /// </summary>
        private System.Globalization.CultureInfo englishUSCulture = new System.Globalization.CultureInfo("en-US");
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        public Galridex_Archive()
        {
            InitializeComponent();
            // AutoReset is false, so the timer fires once per Start. The Stop/Start pairs in the
            // handlers therefore restart the full SessionTimeOut countdown.
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            // Restarting on Appearing resumes the countdown when the user returns to this page
            // from a receipt page, which stopped it.
            Appearing += Galridex_Archive_Appearing;

            popSearch.BindingContext = _ArchiveSearchViewModel;
            ST_ComboBox.BindingContext = _ArchiveSearchViewModel;
            ListArchiveCard.ItemsSource = ArchiveListItemModels;

            // The first load asks only for a Count of 50 and no type filter.
            _MobileTransferLogRequest.Clear();
            _MobileTransferLogRequest.Add(new MobileTransferLogRequest()
            {
                Key = "Count",
                Value = "50"
            });
            FillListArchive(Guid.Empty);
        }

        private void Galridex_Archive_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }
        /// <summary>
        /// Elapsed runs on a thread-pool thread, so the navigation work is marshalled to the main
        /// thread.
        /// </summary>
        private void LogoutTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Galridex_LoginPage galridex_LoginPage = new Galridex_LoginPage();
                // Inserting the login page before the current root and then popping to root makes
                // the login page the only page left on the stack.
                Navigation.InsertPageBefore(galridex_LoginPage, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation go ahead. The timer is stopped so
            // it cannot fire after the page has left.
            return false;
        }
        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopAsync();
        }
        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }
        private void Btn_ShowFromToDate_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            // Closes the popup before the reload. Starting the reload clears archiveLists and
            // shows the shimmer.
            popSearch.IsOpen = false;
            var fromdate = _ArchiveSearchViewModel.FromDate;
            var todate = _ArchiveSearchViewModel.ToDate;

            _MobileTransferLogRequest.Clear();
            // Both dates use the invariant "MM-dd-yyyy" pattern in en-US and are joined by a comma
            // as "from,to". Any earlier Count or Price criterion is dropped.
            _MobileTransferLogRequest.Add(new MobileTransferLogRequest()
            {
                Key = "Date",
                Value = fromdate.Date.ToString("MM-dd-yyyy", englishUSCulture) + "," + todate.Date.ToString("MM-dd-yyyy", englishUSCulture)
            });

            // The selected type is passed on, so a date search keeps the current type filter on
            // the shown items.
            FillListArchive(Guid.Parse(CurrentArchiveType.ID));

        }
        private void Btn_Search_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            popSearch.IsOpen = true;
        }

        private void CMB_Type_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            CurrentArchiveType = (ArchiveType)e.Value;
            // Guid.Empty stands for "all types" here and in FillListArchive.
            if (Guid.Parse(CurrentArchiveType.ID) != Guid.Empty)
            {
                ArchiveListItemModels = new ObservableCollection<ArchiveListItem>(archiveLists.Where(x => x.TokenTypeCode == Guid.Parse(CurrentArchiveType.ID)));
            }
            else
                ArchiveListItemModels = new ObservableCollection<ArchiveListItem>(archiveLists);

            // Needed because a new collection was created above. Without it, the list keeps
            // showing the old one.
            ListArchiveCard.ItemsSource = ArchiveListItemModels;
        }

        /// <summary>
        /// Snapshots the request, then calls the service and maps the rows off the UI thread. The
        /// full list and the type-filtered view are assigned together on the main thread, so
        /// archiveLists and the shown items stay in step.
        /// </summary>
        public void FillListArchive(Guid ArchiveTypeCode)
        {
            // archiveLists also feeds the type filter in the combo box handler. It is emptied here
            // and replaced on the main thread when the load finishes.
            archiveLists.Clear();
            ShimmerMain.IsActive = true;
            // The copy keeps the background call working on the criteria as they were now, even if
            // a search handler clears the shared list before the thread reads it.
            var request = _MobileTransferLogRequest.ToList();
            Thread thrFillPriceList = new Thread(() =>
            {
                GalridexWBS WbsManadger = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);

                List<TblMobileTransferLog> transferLogs = WbsManadger.Customer_MobileTransferLog(Settings.Username,
                                                                Settings.Password,
                                                                Settings.HashDeviceID,
                                                                Settings.CustomerCode, request);
                List<ArchiveListItem> loadedList = new List<ArchiveListItem>();
                // By default, every loaded item is shown.
                Func<ArchiveListItem, bool> shownFilter = x => true;

                if (ArchiveTypeCode != Guid.Empty)
                {
                    // The type filter is applied on the client after the service returns. The full
                    // list is kept for the combo box filter.
                    shownFilter = x => x.TokenTypeCode == ArchiveTypeCode;
                }

                foreach (var item in transferLogs)
                {
                    loadedList.Add(new ArchiveListItem()
                    {
                        BankDbconfirm = item.BankDbconfirm,
                        BankDbconfirmDate = item.BankDbconfirmDate,
                        Charge = item.Charge,
                        Description = item.Description,
                        DestinationId = item.DestinationId,
                        Price = item.Price,
                        RequestDate = item.RequestDate,
                        SanadId = item.SanadId,
                        SourceId = item.SourceId,
                        SourceType = item.SourceType,
                        TokenTypeCode = item.TokenTypeCode,
                        DestinationName = item.DestinationName,
                        CustomerCode = item.CustomerCode
                    });
                }
                // The filtered view is built off-thread, so the main-thread callback only swaps
                // references.
                var shownItems = new ObservableCollection<ArchiveListItem>(loadedList.Where(shownFilter));

                // The shimmer, ItemsSource and the shared lists are UI state and are only touched
                // on the main thread.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    tblMobileTransferLogs = transferLogs;
                    archiveLists = loadedList;
                    ArchiveListItemModels = shownItems;
                    // Clears the shimmer set at the start of the load, and only once the new data
                    // is in place.
                    ShimmerMain.IsActive = false;
                    ListArchiveCard.ItemsSource = ArchiveListItemModels;
                });
            });
            thrFillPriceList.Start();
        }
        /// <summary>
        /// Stops the session timer while a receipt page is open; Appearing restarts it on return.
        /// The checks below are separate ifs with no else, so an item whose code matches none of
        /// them opens nothing.
        /// </summary>
        private async void ListArchiveCard_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            LogoutTimer.Stop();
            ArchiveListItem CurrentItem = (ArchiveListItem)e.SelectedItem;

            // Each fixed Guid maps one TokenTypeCode to its own receipt page, which is given the
            // selected item.
            if (CurrentItem.TokenTypeCode == Guid.Parse("9052E744-471E-4CC4-8D77-8AB1C678F16B"))
            {
                Galridex_Archive_IPGLocalReciption galridex_Archive_IPGLocalReciption = new Galridex_Archive_IPGLocalReciption(CurrentItem);
                await Navigation.PushAsync(galridex_Archive_IPGLocalReciption);
            }

            if (CurrentItem.TokenTypeCode == Guid.Parse("645C8FCF-818B-498F-82B9-E6035F9EAC10"))
            {
                Galridex_Archive_IPGLoanReciption galridex_Archive_IPGLoanReciption = new Galridex_Archive_IPGLoanReciption(CurrentItem);
                await Navigation.PushAsync(galridex_Archive_IPGLoanReciption);
            }
            //----------------------- انتقال حسم به کارت---------------
            if (CurrentItem.TokenTypeCode == Guid.Parse("d93dfb91-9498-43eb-876c-7a5bf8024afa"))
            {
                Galridex_Archive_TransferHesanToCardReciption galridex_Archive_TransferHesanToCardReciption = new Galridex_Archive_TransferHesanToCardReciption(CurrentItem);
                await Navigation.PushAsync(galridex_Archive_TransferHesanToCardReciption);
            }
            //----------------------- انتقال حسم به کارت---------------
            //----------------------- انتقال حسابهای کارت---------------
            if (CurrentItem.TokenTypeCode == Guid.Parse("F211A3E7-7DB7-4420-8330-CA6128BD8EF8"))
            {
                Galridex_Archive_TransferCardReciption galridex_Archive_TransferCardReciption = new Galridex_Archive_TransferCardReciption(CurrentItem);
                await Navigation.PushAsync(galridex_Archive_TransferCardReciption);
            }

            //----------------------- شبا--------------------
            if (CurrentItem.TokenTypeCode == Guid.Parse("63ADCA16-8F74-4C11-8461-B049282F2538"))
            {
                Galridex_Archive_ShabaReciption galridex_Archive_ShabaReciption = new Galridex_Archive_ShabaReciption(CurrentItem);
                await Navigation.PushAsync(galridex_Archive_ShabaReciption);
            }
            //----------------------- شبا-------------------
            if (CurrentItem.TokenTypeCode == Guid.Parse("41F0A68E-6457-4C18-A1F5-F1FEEF67645F"))
            {
                Galridex_Archive_LocalReciption galridex_Archive_LocalReciption = new Galridex_Archive_LocalReciption(CurrentItem);
                await Navigation.PushAsync(galridex_Archive_LocalReciption);
            }

            //----------------------- پرداخت-------------
            if (CurrentItem.TokenTypeCode == Guid.Parse("E9B8084F-E590-4F34-8F43-7EBE0885CF3F"))
            {
                Galridex_Archive_LoanReciption galridex_Archive_LoanReciption = new Galridex_Archive_LoanReciption(CurrentItem);
                await Navigation.PushAsync(galridex_Archive_LoanReciption);
            }
            //----------------------- پرداخت------------
            //----------------------- پرداخت قبض ------------
            if (CurrentItem.TokenTypeCode == Guid.Parse("F7F8C8BB-EB4D-4463-96FA-6C38AE214C25"))
            {
                Galridex_Archive_BillReciption galridex_Archive_BillReciption = new Galridex_Archive_BillReciption(CurrentItem);
                await Navigation.PushAsync(galridex_Archive_BillReciption);
            }

            //----------------------- پرداخت قبض----------


        }

        /// <summary>
        /// Works like the date search, but sends a Price criterion and drops any earlier one.
        /// </summary>
        private void Btn_ShowPriceFilter_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            popSearch.IsOpen = false;
            var FromPrice = _ArchiveSearchViewModel.FromPrice;
            var ToPrice = _ArchiveSearchViewModel.ToPrice;

            _MobileTransferLogRequest.Clear();
            // Both bounds are joined by a comma as "from,to". For example, whole values 1000 and
            // 5000 give "1000,5000".
            _MobileTransferLogRequest.Add(new MobileTransferLogRequest()
            {
                Key = "Price",
                Value = FromPrice.ToString() + "," + ToPrice.ToString()
            });

            // Keeps the current type filter on the reloaded items.
            FillListArchive(Guid.Parse(CurrentArchiveType.ID));
        }

        /// <summary>
        /// Runs each time the popup opens. It reaches the popup's template Frame through
        /// reflection, so the price boxes inside it can be found by name.
        /// </summary>
        private void popSearch_Opening(object sender, Syncfusion.XForms.Core.CancelEventArgs e)
        {
            // Reads the runtime property named NativeObject from the popup instance.
            var nativeObject = popSearch.GetType()
            .GetRuntimeProperties()
            .FirstOrDefault(x => x.Name.Equals("NativeObject"))
            .GetValue(popSearch);

            // Reads the field formsPopupViewContentTemplate from that native object and casts it
            // to the Frame that holds the popup content.
            var templateView = (Frame)nativeObject.GetType()
            .GetRuntimeFields()
            .FirstOrDefault(x => x.Name.Equals("formsPopupViewContentTemplate"))
            .GetValue(nativeObject);

            Syncfusion.SfNumericTextBox.XForms.SfNumericTextBox txtBox = templateView.FindByName<Syncfusion.SfNumericTextBox.XForms.SfNumericTextBox>("PriceFrom");
            Syncfusion.SfNumericTextBox.XForms.SfNumericTextBox txtBox_To = templateView.FindByName<Syncfusion.SfNumericTextBox.XForms.SfNumericTextBox>("PriceTO");
            // Setting en-US on both boxes means the number format they show and parse is the same
            // whatever the device's culture is.
            txtBox.Culture = englishUSCulture;
            txtBox_To.Culture = englishUSCulture;
        }
    }
}
