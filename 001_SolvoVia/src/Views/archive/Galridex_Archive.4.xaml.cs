using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SolvoVia.Models;
using SolvoVia.Services;
using Bit.View.Controls;
using Bit.ViewModel;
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
        private BaseServices _service;
        public Galridex_Archive()
        {

            InitializeComponent();

            // The service must exist before the history is loaded, because every query goes
            // through its database helper.
            _service = new BaseServices();
            try
            {
                // The history collection must be created before GettingCustomInformation clears
                // and fills it.
                SetHistoryList();
                GettingCustomInformation(BaseViewModel.UserInfo[2]);
            }
            catch (Exception e)
            {

            }
        }

        private void GettingCustomInformation(string userName)
        {
            _History.ItemSource.Clear();
            // This loads the customer's service payments and leaves out hidden ones. Each payment
            // is inner-joined to its branch and payment type, so a payment with no matching row in
            // either table never appears. Only the first account's result is taken, so payments on
            // any other account of the same customer are not listed.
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
            _History.ItemSource.AddRange(bldHistoryList);
        }

        private void SetHistoryList()
        {
            _History = new ArchiveObservable();
        }

        private void Btn_ShowFromToDate_Clicked(object sender, EventArgs e)
        {
            // This rebuilds UserInfo from App.UserName. Later code reads entries by position
            // (index 5 is AccountId), so the order of this array must not change.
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
            // The shown balance is the available amount: BalanceAmount minus BalanceFreezed. [0]
            // assumes the account row exists.
            CustomerBalance = _service.MobileDataBaseHelper
                .Query<string>(
                    "select BalanceAmount - BalanceFreezed as BalanceAmount from CtlCustomerAccounts  where AccountId = ?",
                    BaseViewModel.UserInfo[5])[
                    0];
            var temphisList = new ObservableCollection<ServicesPaymentsResult>();
            temphisList.AddRange(_History.ItemSource);
            //Check validation on from date and to date.
            const string pattern = @"(\d{4})/(0[1-9]|1[012])/([12]\d|3[01]|0[1-9])";
            // A start date later than the end date is rejected before any filtering, so the list
            // stays unchanged.
            if (FromDatePicker.SelectedDateTime.Value.ToPersianDateTime().CompareTo(ToDatePicker.SelectedDateTime.Value.ToPersianDateTime()) > 0)
            {
                Msg.Warning("تاریخ شروع نمی تواند از تاریخ پایان پسازتر باشد." + Environment.NewLine + "لطفا تاریخ ها را اصلاح نمایید", 2, BaseViewModel.CurrentPage);
                return;
            }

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
            // The Persian date becomes an eight-digit number, so numeric order matches calendar
            // order. For example, 1402/05/09 gives 14020509, which is less than 14021101. The
            // stored PertianDate must parse the same way, or Convert.ToInt32 throws.
            var fromDate = Convert.ToInt32(FromDatePicker.SelectedDateTime.Value.ToPersianDateTime().ToString("YYYYMMdd"));
            var toDate = Convert.ToInt32(ToDatePicker.SelectedDateTime.Value.ToPersianDateTime().ToString("YYYYMMdd"));
            // The filter reads the list currently shown, not the full history, so filters narrow
            // each other. A wider range given later cannot bring back rows an earlier filter
            // removed.
            temphisList = _History.ItemSource.DataWhereString(x =>
                Convert.ToInt32(x.ServicesPayment.PertianDate) >= Convert.ToInt32(fromDate) &&
                Convert.ToInt32(x.ServicesPayment.PertianDate) <= Convert.ToInt32(toDate)).ToObservableCollection();
            // This warning comes after filtering, and the list is still replaced below. With from
            // later than to, the shown list becomes empty.
            if (fromDate > toDate)
                Msg.Warning("تاریخ شروع نمی تواند از تاریخ پایان پسازتر باشد." + Environment.NewLine +
                            "لطفا تاریخ ها را اصلاح نمایید", 2, BaseViewModel.CurrentPage);
            // The show button is disabled while both pickers hold the same date and enabled again
            // otherwise.
            if (FromDatePicker.SelectedDateTime.Value.Equals(ToDatePicker.SelectedDateTime.Value))
                Btn_ShowFromToDate.IsClickable = false;
            else
                Btn_ShowFromToDate.IsClickable = true;

            // The same collection is cleared and refilled rather than replaced, so anything bound
            // to ItemSource keeps its reference.
            _History.ItemSource.Clear();
            _History.ItemSource.AddRange(temphisList);
        }
        private void Btn_ShowPriceFilter_Clicked(object sender, EventArgs e)
        {
            var temphisList = new ObservableCollection<ServicesPaymentsResult>();
            temphisList.AddRange(_History.ItemSource);

            // An empty amount box counts as 0. With the upper box empty, only payments of 0 or
            // less pass.
            var pricefrom= PriceFrom.Value != null ? Convert.ToInt32(PriceFrom.Value.ToString()):0;
            // Convert.ToInt32 throws on amounts beyond the int range, and the same applies to
            // TransactionAmt below.
            var priceTo= PriceTO.Value != null ? Convert.ToInt32(PriceTO.Value):0;

            // This filters the currently shown list, so it stacks with any earlier date or amount
            // filter.
            temphisList = _History.ItemSource.DataWhereString(x =>
                Convert.ToInt32(x.ServicesPayment.TransactionAmt) >= pricefrom &&
                Convert.ToInt32(x.ServicesPayment.TransactionAmt) <= priceTo).ToObservableCollection();

            // The list is replaced even when the range is reversed. In that case nothing passes
            // the filter and the list ends up empty.
            if (pricefrom>priceTo)
                Msg.Warning("حداقل مبلغ نمی تواند از حداکثر مبلغ بیشتر باشد." + Environment.NewLine +
                            "لطفا قیمتها را اصلاح نمایید", 2, BaseViewModel.CurrentPage);

            _History.ItemSource.Clear();
            _History.ItemSource.AddRange(temphisList);
        }

        private sealed partial class vb
        {
            /// <summary>
            /// This builds the filter card in code: a tab view with a date tab and an amount tab.
            /// Each tab has its own show button wired to the page's handlers. Every named control
            /// is registered in one name scope on the outer frame.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var fromToDateFrame = new Frame
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    Margin = new Thickness(0, 10, 0, 0),
                    Padding = new Thickness(10),
                    HasShadow = true,
                    CornerRadius = 5f,
                    BackgroundColor = Color.White
                };
                var nameScope = new NameScope();
                NameScope.SetNameScope(fromToDateFrame, nameScope);
                RegisterName(nameScope, "FromToDateFrame", fromToDateFrame);

                var frameGrid = new Grid();
                var tabView = new SfTabView
                {
                    TabHeaderDirection = TabHeaderDirection.RightToLeft,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    DisplayMode = TabDisplayMode.Text,
                    VisibleHeaderCount = 2
                };

                // Date range tab
                var dateTab = new SfTabItem { Title = "تاریخ", TitleFontFamily = "IranSans-Bold" };
                var dateStack = new StackLayout { Margin = new Thickness(10), Padding = new Thickness(0, 20, 0, 0) };

                dateStack.Children.Add(CreateCaption("از تاریخ"));
                var fromDatePicker = CreateDatePicker("FromDate", "از تاریخ");
                // Each picker gets its own template loader. Its parent chain lists the picker's
                // ancestors, innermost first, followed by this loader's own parents.
                var fromDateLoader = new vc { root = root };
                var fromDateTemplate = new ControlTemplate(fromDateLoader.LoadDataTemplate);
                fromDateLoader.parentValues = WithParents(fromDateTemplate, fromDatePicker, dateStack, dateTab, tabView, frameGrid, fromToDateFrame);
                fromDatePicker.SetValue(TemplatedView.ControlTemplateProperty, fromDateTemplate);
                dateStack.Children.Add(fromDatePicker);

                dateStack.Children.Add(CreateCaption("تا تاریخ"));
                var toDatePicker = CreateDatePicker("ToDate", "تا تاریخ");
                var toDateLoader = new vd { root = root };
                var toDateTemplate = new ControlTemplate(toDateLoader.LoadDataTemplate);
                toDateLoader.parentValues = WithParents(toDateTemplate, toDatePicker, dateStack, dateTab, tabView, frameGrid, fromToDateFrame);
                toDatePicker.SetValue(TemplatedView.ControlTemplateProperty, toDateTemplate);
                dateStack.Children.Add(toDatePicker);

                dateStack.Children.Add(CreateButtonRow(CreateShowButton(nameScope, "Btn_ShowFromToDate", root.Btn_ShowFromToDate_Clicked)));
                dateTab.Content = dateStack;
                tabView.Items.Add(dateTab);

                // Amount range tab
                var priceTab = new SfTabItem { Title = "مبلغ", TitleFontFamily = "IranSans-Bold" };
                var priceStack = new StackLayout { Margin = new Thickness(10), Padding = new Thickness(0, 20, 0, 0) };

                priceStack.Children.Add(CreateCaption("از مبلغ"));
                var priceFrom = CreatePriceBox("FromPrice");
                // These names must match the PriceFrom and PriceTO fields the amount handler
                // reads.
                RegisterName(nameScope, "PriceFrom", priceFrom);
                priceStack.Children.Add(CreatePriceBorder(priceFrom));

                priceStack.Children.Add(CreateCaption("تا مبلغ"));
                var priceTo = CreatePriceBox("ToPrice");
                RegisterName(nameScope, "PriceTO", priceTo);
                priceStack.Children.Add(CreatePriceBorder(priceTo));

                priceStack.Children.Add(CreateButtonRow(CreateShowButton(nameScope, "Btn_ShowPriceFilter", root.Btn_ShowPriceFilter_Clicked)));
                priceTab.Content = priceStack;
                tabView.Items.Add(priceTab);

                frameGrid.Children.Add(tabView);
                fromToDateFrame.Content = frameGrid;
                return fromToDateFrame;
            }

            /// <summary>
            /// The new parents go in front of the inherited chain, so index 0 is always the nearest
            /// ancestor. For example, 7 given parents plus 3 inherited ones make a 10-item array.
            /// </summary>
            private object[] WithParents(params object[] parents)
            {
                var values = new object[parents.Length + parentValues.Length];
                parents.CopyTo(values, 0);
                parentValues.CopyTo(values, parents.Length);
                return values;
            }

            /// <summary>
            /// StyleId is filled from the registered name only when it is still null, so an
            /// existing StyleId is kept.
            /// </summary>
            private static void RegisterName(INameScope nameScope, string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }

            /// <summary>
            /// The page's resources are checked first, then the application's. If neither has the
            /// key, null is returned, and the casts at the call sites then yield null.
            /// </summary>
            private object StaticResource(string key)
            {
                if (root.Resources.TryGetValue(key, out var value))
                    return value;
                Application.Current.Resources.TryGetValue(key, out value);
                return value;
            }

            private static Label CreateCaption(string text)
            {
                return new Label
                {
                    FontSize = 12,
                    Text = text,
                    TextColor = Color.Gray,
                    FontFamily = "IranSans"
                };
            }

            private static BitDateTimePicker CreateDatePicker(string path, string text)
            {
                var picker = new BitDateTimePicker();
                picker.SetBinding(BitDateTimePicker.SelectedDateTimeProperty, new Binding(path));
                picker.Text = text;
                picker.SetValue(BitDateTimePicker.AutoCloseProperty, true);
                // The "Fa" culture with the Persian arithmetic calendar makes the picker show and
                // pick Persian dates in yyyy/MM/dd form, matching the validation pattern.
                picker.SetValue(BitDateTimePicker.CultureProperty, new StringToCultureInfoConverter().ConvertFromInvariantString("Fa"));
                picker.FlowDirection = FlowDirection.RightToLeft;
                picker.SetValue(BitDateTimePicker.CalendarSystemProperty, CalendarSystem.PersianArithmetic);
                picker.SetValue(BitDateTimePicker.DateTimeDisplayFormatProperty, "yyyy/MM/dd");
                return picker;
            }

            private static StackLayout CreateButtonRow(SfButton button)
            {
                var buttonRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 10, 0, 0)
                };
                buttonRow.Children.Add(button);
                return buttonRow;
            }

            /// <summary>
            /// The button, its label and its busy indicator are registered as name, name+"Label"
            /// and name+"Indicator", so each show button's parts can be found by name.
            /// </summary>
            private static SfButton CreateShowButton(INameScope nameScope, string name, EventHandler<EventArgs> clicked)
            {
                var label = new Label
                {
                    Text = "نمایش",
                    FontFamily = "IranSans",
                    TextColor = Color.White,
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // The indicator starts hidden and idle, so only the label shows until something
                // turns it on.
                var indicator = new SfBusyIndicator
                {
                    IsVisible = false,
                    IsBusy = false,
                    AnimationType = AnimationTypes.SingleCircleMaterial,
                    EnableAnimation = true,
                    WidthRequest = 70,
                    HeightRequest = 35,
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent
                };
                var content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    Spacing = 10,
                    Margin = new Thickness(10, 0, 10, 0)
                };
                content.Children.Add(label);
                content.Children.Add(indicator);

                var button = new SfButton
                {
                    FontSize = 12,
                    BackgroundColor = Color.Green,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = true,
                    HeightRequest = 40,
                    WidthRequest = 150,
                    CornerRadius = new Thickness(20),
                    Content = content
                };
                button.Clicked += clicked;

                RegisterName(nameScope, name, button);
                RegisterName(nameScope, name + "Label", label);
                RegisterName(nameScope, name + "Indicator", indicator);
                return button;
            }

            /// <summary>
            /// Zero decimal digits with null allowed means an empty box gives a null Value, which
            /// the handler treats as 0.
            /// </summary>
            private SfNumericTextBox CreatePriceBox(string path)
            {
                var priceBox = new SfNumericTextBox
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(SfNumericTextBox)),
                    AllowNull = true,
                    Margin = new Thickness(15, 0),
                    HeightRequest = 45,
                    Style = (Style)StaticResource("BorderlessNumericEntryStyle"),
                    FormatString = "n",
                    AllowDefaultDecimalDigits = false,
                    MaximumNumberDecimalDigits = 0,
                    GroupSeparatorMode = GroupSeparatorMode.LostFocus,
                    EnableGroupSeparator = true,
                    VerticalOptions = LayoutOptions.End
                };
                priceBox.SetBinding(SfNumericTextBox.ValueProperty, new Binding(path));
                // The box sits in column 0, the star column, so it takes all width the auto column
                // does not use.
                Grid.SetColumn(priceBox, 0);
                return priceBox;
            }

            private SfBorder CreatePriceBorder(SfNumericTextBox priceBox)
            {
                var border = new SfBorder();
                border.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-Bg");
                // The border color follows the box's focus state through the shared converter,
                // with "3" as its parameter.
                border.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused",
                    converter: (IValueConverter)StaticResource("ColorConverter"),
                    converterParameter: "3",
                    source: priceBox));
                border.Style = (Style)StaticResource("SignUpBorderlessEntryBorderStyle");

                var priceGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    Padding = new Thickness(0, 0, 5, 0)
                };
                priceGrid.Children.Add(priceBox);
                border.Content = priceGrid;
                return border;
            }
        }
    }
}
