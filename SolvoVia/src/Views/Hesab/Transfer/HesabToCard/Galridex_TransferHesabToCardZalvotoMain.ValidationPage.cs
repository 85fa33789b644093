// Left out of the build: the first-written submit of Galridex_TransferHesabToCardZalvotoMain, which opens
// Galridex_TransferValidationPage with UserUtility.TransferDepositRequiest after UserUtility.CheckInternetConnection
// (all found nowhere), and Galridex_TransferHesabToCardZalvotoMain.Submit.cs's repeats of the page's account, bank list and constructor (typed
// Galridex_Hesabs_Models, Galridex_Hesabs_ViewModel, BankImages, found nowhere). The button runs
// Btn_Submit_OnClicked (Galridex_TransferHesabToCardZalvotoMain.Submit.cs, GalridexWBS).
using SolvoVia.ViewModels;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;
using System.Collections.Generic;
using System.Linq;
using DomainModel;

namespace SolvoVia.Views.Hesab.Transfer.HesabToCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferHesabToCardZalvotoMain : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// HesabSourcemodel supplies the source account for the request. bankImages is the list
        /// searched by card BIN.
        /// </summary>
        public Galridex_Hesabs_Models HesabSourcemodel { get; set; }
        public Galridex_Hesabs_ViewModel HesabsViewModel { get; set; }
        public BankImages bankImages { get; set; }

        /// <summary>
        /// Only builds the XAML components. The properties are set by whoever creates the page.
        /// </summary>
        public Galridex_TransferHesabToCardZalvotoMain()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Checks the card and the amount, checks the connection, then builds a
        /// UserUtility.TransferDepositRequiest and pushes Galridex_TransferValidationPage with it.
        /// Every failure path restores the button and restarts the logout timer, except the early
        /// field checks, which return before the button is disabled.
        /// </summary>
        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            try
            {
                // The card is checked before the price, so only one message shows at a time.
                if (string.IsNullOrEmpty(CardDestinationEntry.Text))
                {
                    LA_Error.Text = "لطفأ شماره کارت مورد نظر را وارد / انتخاب نمائید";
                    return;
                }
                else if (string.IsNullOrEmpty(PriceEntry.Text))
                {
                    LA_Error.Text = "لطفأ مبلغ مورد نظر را وارد / انتخاب نمائید";
                    return;
                }

                // Digits go through ConvertDigitChar, then dashes and underscores are removed. For
                // example, "1234-5678-9012-3456" becomes a 16-character string.
                string CardNumber = CardDestinationEntry.Text.ConvertDigitChar().Replace("-", "").Replace("_", "");
                // Only the length is checked here. Non-digit characters fail later, in the
                // Convert.ToInt32 of the BIN, and reach the catch.
                if (CardNumber.Length != 16)
                {
                    LA_Error.Text = "شماره کارت مورد نظر معتبر نمی باشد";
                    return;
                }
                // The first six characters are read as the BIN, so "123456..." gives 123456.
                // SingleOrDefault throws if two bank entries share that BIN, and that also ends in
                // the catch.
                var Bin = bankImages.Where(x => x.BIN == Convert.ToInt32(CardNumber.Substring(0, 6))).SingleOrDefault();
                if (Bin == null)
                {
                    LA_Error.Text = "شماره کارت مورد نظر معتبر نمی باشد";
                    return;
                }

                Btn_Submit.IsEnabled = false;

                Btn_SubmitLabel.IsVisible = false;
                Btn_SubmitIndicator.IsVisible = true;

                // Only the six codes -100 to -105 count as failure. They are cast to
                // NetworkUtility.ConnectionStatus, and its display name is shown.
                string res = await UserUtility.CheckInternetConnection();
                if (res == "-100" || res == "-101" || res == "-102" || res == "-103" || res == "-104" || res == "-105")
                {
                    await DisplayAlert("", UserUtility.EnumDisplayName<NetworkUtility.ConnectionStatus>((NetworkUtility.ConnectionStatus)Convert.ToInt16(res)), "بستن");
                    Btn_SubmitIndicator.IsVisible = false;
                    Btn_SubmitLabel.IsVisible = true;
                    Btn_Submit.IsEnabled = true;
                    LogoutTimer.Start();
                    return;
                }

                // The entered value is divided by 10 before it is sent. For example, 150000
                // becomes "15000".
                string Price = (Convert.ToInt64(PriceEntry.Value, CultureInfo.InvariantCulture) / 10 ).ToString();
                string Description = DescriptionEntry.Text;
                string FavoriteName = "";

                // This first instance is replaced at once by the initialized one below.
                UserUtility.TransferDepositRequiest HodorDestincationModel = new UserUtility.TransferDepositRequiest(0);
                 // Each OTP eligibility flag is 1 when the divided price is at most its Config
                 // limit. For example, a price of 15000 against a limit of 20000 gives 1.
                 HodorDestincationModel = new UserUtility.TransferDepositRequiest(0)
                {
                    Price = Price,
                    TotalPrice = Price,
                    SourceDef = HesabSourcemodel.CurrentHesab.DefinitionAccount,
                    SourceTitle = HesabSourcemodel.CurrentHesab.Title,
                    SourceBankAbb = StaticModels.GetBankAbb(HesabSourcemodel.CurrentHesab.BankCode),
                    DestincationDef = CardNumber,
                    DestincationTitle = FavoriteName,
                    DestincationBankAbb = Bin.BankAbbr,
                    SubscriptId = UserData.UserUtility.UserUniqueId,
                    Description = Description,
                    Type = 0,
                    MonthlyOTPLimitEligible = (Convert.ToInt64(Price) <= Config.MaxTransferMonthLimitOtp) ? 1 : 0,
                    DailyOTPLimitEligible = (Convert.ToInt64(Price) <= Config.MaxTransferDailyLimitOtp) ? 1 : 0,
                    MonthlyOTPLimitEligible_Sum = (Convert.ToInt64(Price) <= Config.MaxTransferMonthLimitOtp_Sum) ? 1 : 0,
                    DailyOTPLimitEligible_Sum = (Convert.ToInt64(Price) <= Config.MaxTransferDailyLimitOtp_Sum) ? 1 : 0,
                    Code = Config.BankCodeStr_Zalvoto,
                };

                // The error text is cleared and the timer restarted before the push, then the
                // button is restored after the push returns.
                LA_Error.Text = "";
                LogoutTimer.Start();
                Galridex_TransferValidationPage validationPage = new Galridex_TransferValidationPage(HodorDestincationModel);
                await Navigation.PushAsync(validationPage, true);
                Btn_SubmitIndicator.IsVisible = false;
                Btn_SubmitLabel.IsVisible = true;
                Btn_Submit.IsEnabled = true;
            }
            catch
            {
                // Any exception in the checks or in building the request shows the generic alert,
                // restarts the timer and restores the button.
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                LogoutTimer.Start();
                Btn_SubmitIndicator.IsVisible = false;
                Btn_SubmitLabel.IsVisible = true;
                Btn_Submit.IsEnabled = true;
                return;
            }
        }
    }
}
