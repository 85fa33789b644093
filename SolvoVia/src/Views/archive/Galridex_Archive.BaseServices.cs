// Left out of the build (SolvoVia.csproj, Repeats): moved unchanged from Galridex_Archive.FilterTemplate.cs. A variant of the
// archive page through BaseServices and the local tables of Models.MobileDataBase (found nowhere); the page loads and
// filters its list through GalridexWBS.Customer_MobileTransferLog (Galridex_Archive.xaml.cs).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SolvoVia.Models;
using SolvoVia.Services;
using Bit.View.Controls;
using DNTPersianUtils.Core;
using FormsControls.Base;
using NodaTime;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_Archive : AnimationPage
    {
        /// <summary>
        /// Source of every local table and raw query on this page, through its
        /// MobileDataBaseHelper. It is set once in the constructor, before any loading runs.
        /// </summary>
        private BaseServices _service;
        /// <summary>
        /// The views are built first, then the service, then a fresh history collection, and only
        /// then is the list loaded. This order matters because GettingCustomInformation clears and
        /// fills _History.ItemSource and reads the tables through _service.
        /// </summary>
        public Galridex_Archive()
        {

            InitializeComponent();

            _service = new BaseServices();
            // Any exception from loading is caught and dropped, for example one from a null
            // BaseViewModel.UserInfo or a failed query. The page still opens, possibly with an
            // empty list.
            try
            {
                SetHistoryList();
                GettingCustomInformation(BaseViewModel.UserInfo[2]);
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Fills the history with the payments of the first account found for userName. Customers
        /// with that UserName are joined to their accounts by CustomerId. For each pair, that
        /// account's payments with IsHidden false are inner-joined to branches on BankStoreCode and
        /// to payment types on PaymentTypeId equal to ID, so a payment lacking either match is
        /// dropped. Each list is sorted by PertianDate, newest first, and FirstOrDefault keeps only
        /// the first pair's list.
        /// </summary>
        private void GettingCustomInformation(string userName)
        {
            // Cleared first, so a repeated call replaces the list instead of appending to it.
            _History.ItemSource.Clear();
            var bldHistoryList = _service.MobileDataBaseHelper.Table<Models.MobileDataBase.CtlCustomers>()
                .Where(x => x.UserName == userName)
                .Join(_service.MobileDataBaseHelper.Table<Models.MobileDataBase.CtlCustomerAccounts>(),
                    customer => customer.CustomerId, account => account.CustomerId, (customers, Accounts) =>
                        new
                        {
                            Result = _service.MobileDataBaseHelper.Table<Models.MobileDataBase.CtlServicesPayments>()
                                .Where(x => x.AccountId == Accounts.AccountId && !x.IsHidden)
                                .Join(_service.MobileDataBaseHelper
                                        .Table<Models.MobileDataBase.CtlBankBranchesAndStores>(),
                                    servicesPayment => servicesPayment.BankStoreCode,
                                    bankBranchesAndStore => bankBranchesAndStore.BankStoreCode,
                                    (servicesPayments, BankBranchesAndStore) =>
                                        new
                                        {
                                            BranchName = BankBranchesAndStore.BankStoreCode == servicesPayments.BankStoreCode
                                                ? BankBranchesAndStore.BranchName
                                                : _service.MobileDataBaseHelper.Query<string>(
                                                    "select BranchName from CtlExternalBankBranchesAndStores where BankStoreCode like ?;",
                                                    $"%{servicesPayments.BankStoreCode}%")[
                                                    0],
                                            ServicesPayments = servicesPayments
                                        })
                                .Join(_service.MobileDataBaseHelper.Table<Models.MobileDataBase.CtlPaymentTypes>(),
                                    selectOberservableData => selectOberservableData.ServicesPayments.PaymentTypeId,
                                    paymentType => paymentType.ID,
                                    (servicesPayment, paymentType) => new ServicesPaymentsResult
                                    {
                                        BranchName = servicesPayment.BranchName,
                                        ServicesPayment = servicesPayment.ServicesPayments,
                                        PaymentType = paymentType
                                    }).OrderByDescending(y => y.ServicesPayment.PertianDate).ToList()
                        })
                .Select(y => y.Result)
                .FirstOrDefault();
            // Adds the chosen list in its sorted order into the same collection object rather than
            // replacing it.
            _History.ItemSource.AddRange(bldHistoryList);
        }

        /// <summary>
        /// Gives _History a new, empty ArchiveObservable. It has to run before any code that reads
        /// or clears _History.ItemSource.
        /// </summary>
        private void SetHistoryList()
        {
            _History = new ArchiveObservable();
        }

        /// <summary>
        /// Reloads the user and balance, checks the chosen dates, then narrows the shown list to
        /// payments whose PertianDate lies between the two dates, both ends included. It filters
        /// whatever is shown now, so a second filter narrows the result of the first rather than
        /// the full history.
        /// </summary>
        private void Btn_ShowFromToDate_Clicked(object sender, EventArgs e)
        {
            // UserInfo becomes a string array in a fixed order: 0 nickname, 1 account number, 2
            // bank account number, 3 user name, 4 password, 5 account id, 6 customer id, 7 frozen
            // balance, 8 login attempts, 9 currency, 10 personal reference id. If no customer
            // matches App.UserName, it becomes null and the indexing in the next statement throws.
            BaseViewModel.UserInfo = _service.MobileDataBaseHelper.Table<Models.MobileDataBase.CtlCustomers>()
                .Where(x => x.UserName == App.UserName)
                .Join(_service.MobileDataBaseHelper.Table<Models.MobileDataBase.CtlCustomerAccounts>(),
                    y => y.CustomerId, z => z.CustomerId, (customer, account) => new
                    {
                        customerInfo = customer,
                        accountInfo = account
                    }).Select(x => new string[]
                {
                    x.accountInfo.AccountNickName,
                    x.accountInfo.AccountNumber,
                    x.accountInfo.BankAccountNumber,
                    x.customerInfo.UserName,
                    x.customerInfo.Password,
                    x.accountInfo.AccountId,
                    x.customerInfo.CustomerId,
                    x.accountInfo.BalanceFreezed,
                    x.customerInfo.LoginAttempts.ToString(),
                    x.accountInfo.CurrencyType,
                    x.customerInfo.PersonalReferenceIdNumber
                }).FirstOrDefault();
            // Available balance is computed in SQL as BalanceAmount minus BalanceFreezed for the
            // account at UserInfo[5]. Indexing with [0] throws when the query returns no row.
            CustomerBalance = _service.MobileDataBaseHelper
                .Query<string>(
                    "select BalanceAmount - BalanceFreezed as BalanceAmount from CtlCustomerAccounts  where AccountId = ?",
                    BaseViewModel.UserInfo[5])[
                    0];
            var temphisList = new ObservableCollection<ServicesPaymentsResult>();
            temphisList.AddRange(_History.ItemSource);
            //Check validation on from date and to date.
            const string pattern = @"(\d{4})/(0[1-9]|1[012])/([12]\d|3[01]|0[1-9])";
            // A start date later than the end date shows a warning and returns before any
            // filtering, so the list is left untouched.
            if (FromDatePicker.SelectedDateTime.Value.ToPersianDateTime().CompareTo(ToDatePicker.SelectedDateTime.Value.ToPersianDateTime()) > 0)
            {
                Msg.Warning("تاریخ شروع نمی تواند از تاریخ پایان پسازتر باشد." + Environment.NewLine + "لطفا تاریخ ها را اصلاح نمایید", 2, BaseViewModel.CurrentPage);
                return;
            }

            // Both pickers must match year/month/day: four digits for the year, a month from 01 to
            // 12 and a day from 01 to 31. A picker that fails the check stops the filter with its
            // own warning.
            if (!FromDatePicker.SelectedDateTime.IsRegex(pattern))
            {
                Msg.Warning("تاریخ شروع باید به فرمت : 'سال/ماه/روز' وارد شود" + Environment.NewLine + "لطفا تاریخ ها را اصلاح نمایید", 2, BaseViewModel.CurrentPage);
                return;
            }

            if (!ToDatePicker.SelectedDateTime.IsRegex(pattern))
            {
                Msg.Warning("تاریخ پایان باید به فرمت : 'سال/ماه/روز' وارد شود" + Environment.NewLine + "لطفا تاریخ ها را اصلاح نمایید", 2, BaseViewModel.CurrentPage);
                return;
            }
            // Each date becomes an integer of its year, month and day digits. Because the year
            // digits lead, then month, then day, a later date always gives a larger number, so
            // plain integer comparison orders the dates.
            var fromDate = Convert.ToInt32(FromDatePicker.SelectedDateTime.Value.ToPersianDateTime().ToString("YYYYMMdd"));
            var toDate = Convert.ToInt32(ToDatePicker.SelectedDateTime.Value.ToPersianDateTime().ToString("YYYYMMdd"));
            // Every PertianDate must be digit text that fits an Int32, or Convert.ToInt32 throws
            // and the click fails. Both bounds are inclusive, so a payment dated exactly on
            // fromDate or toDate stays.
            temphisList = _History.ItemSource.DataWhereString(x =>
                Convert.ToInt32(x.ServicesPayment.PertianDate) >= Convert.ToInt32(fromDate) &&
                Convert.ToInt32(x.ServicesPayment.PertianDate) <= Convert.ToInt32(toDate)).ToObservableCollection();
            if (fromDate > toDate)
                Msg.Warning("تاریخ شروع نمی تواند از تاریخ پایان پسازتر باشد." + Environment.NewLine +
                            "لطفا تاریخ ها را اصلاح نمایید", 2, BaseViewModel.CurrentPage);
            // When both pickers hold the same value the button is made unclickable; any other pair
            // makes it clickable again.
            if (FromDatePicker.SelectedDateTime.Value.Equals(ToDatePicker.SelectedDateTime.Value))
                Btn_ShowFromToDate.IsClickable = false;
            else
                Btn_ShowFromToDate.IsClickable = true;

            // The same collection is cleared and refilled rather than reassigned, so anything
            // holding a reference to ItemSource sees the filtered rows.
            _History.ItemSource.Clear();
            _History.ItemSource.AddRange(temphisList);
        }
        /// <summary>
        /// Keeps only payments whose TransactionAmt lies between the two amount boxes, both ends
        /// included, again filtering what is shown now. For example, bounds 1000 and 5000 keep
        /// amounts from 1000 to 5000.
        /// </summary>
        private void Btn_ShowPriceFilter_Clicked(object sender, EventArgs e)
        {
            var temphisList = new ObservableCollection<ServicesPaymentsResult>();
            temphisList.AddRange(_History.ItemSource);

            // An empty box counts as 0, so leaving the upper box empty keeps only amounts up to 0.
            var pricefrom= PriceFrom.Value != null ? Convert.ToInt32(PriceFrom.Value.ToString()):0;
            var priceTo= PriceTO.Value != null ? Convert.ToInt32(PriceTO.Value):0;

            temphisList = _History.ItemSource.DataWhereString(x =>
                Convert.ToInt32(x.ServicesPayment.TransactionAmt) >= pricefrom &&
                Convert.ToInt32(x.ServicesPayment.TransactionAmt) <= priceTo).ToObservableCollection();

            // When the lower bound exceeds the upper one, no amount can pass. The list is emptied
            // as well as the warning being shown.
            if (pricefrom>priceTo)
                Msg.Warning("حداقل مبلغ نمی تواند از حداکثر مبلغ بیشتر باشد." + Environment.NewLine +
                            "لطفا قیمتها را اصلاح نمایید", 2, BaseViewModel.CurrentPage);

            _History.ItemSource.Clear();
            _History.ItemSource.AddRange(temphisList);
        }
    }
}
