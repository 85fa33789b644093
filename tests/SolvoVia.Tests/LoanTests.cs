/*
 * Exercises the loan tab: paying an installment from the account with an SMS code, paying through
 * the payment gateway, and an account deposit through the gateway. Open signs in a new Phone, can
 * first empty the bank's gateway list, then picks a tab, taps a button and waits for both the page
 * and a loaded marker. Gateway finds the page the app opened in the browser and posts the pay or
 * cancel choice to it over HTTP. It then feeds the app link it gets back into the app, which shows
 * the result.
 */
using System;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace SolvoVia.Tests
{
    // The loan list and paying one's own installment from an account.
    // The payment gateway (installments, own and for others, and account deposits) and the app link back.
    public class LoanTests
    {
        /// <summary>
        /// On timeout the failure message is the host's current screen.
        /// </summary>
        static void Wait(Phone phone, string text) =>
            Assert.True(phone.Host.WaitFor(text, TimeSpan.FromSeconds(20)), phone.Host.Screen());

        /// <summary>Opens a dashboard button of the loan (2) or account (1) tab and waits for the page.</summary>
        static Phone Open(int tab, string button, string page, string loaded, bool gateways = true)
        {
            var phone = new Phone();
            phone.SignIn();
            // Clearing the gateways before the tab opens is what hides the gateway button on the
            // payment page.
            if (!gateways) phone.Bank.Data.Gateways.Clear();
            phone.Do("pick MainTabView " + tab);
            phone.Do("tap " + button);
            // Two waits are needed because the page marker can appear before its data; loaded is
            // text present only once the data is shown.
            Wait(phone, page);
            Wait(phone, loaded);
            return phone;
        }

        /// <summary>Pays (or cancels) at the gateway page the app opened and delivers the link it gives.</summary>
        static void Gateway(Phone phone, bool pay)
        {
            Wait(phone, "opened browser");
            var page = phone.Host.Opened.Last(o => o.StartsWith("browser ")).Substring(8);
            using var http = new HttpClient();
            // The response body is the app link to deliver; .Result blocks because the helper is
            // synchronous.
            var link = http.PostAsync(page + "/confirm?ok=" + (pay ? "true" : "false"), null).Result.Content.ReadAsStringAsync().Result;
            Assert.StartsWith("solvovia://ipg?FinatialPaymentID=", link);
            // The link command hands it to the app as if the browser had returned it.
            phone.Do("link " + link);
        }

        [Fact]
        public void LoanListSplitsInstallmentsIntoPaidAndUnpaid()
        {
            // The loan has 24 installments: tab 1 lists the 8 paid ones with no unpaid or overdue
            // status, and tab 2 lists the 16 that are not paid.
            using var phone = Open(2, "Btn_LoanList", "Galridex_LoanList", "ListView (24 items)");
            Assert.Contains("ListView (8 items)", phone.Do("pick SfTabView 1"));
            Assert.DoesNotContain("| \"پرداخت نشده\" |", phone.Screen);
            Assert.DoesNotContain("| \"معوق\" |", phone.Screen);
            Assert.Contains("ListView (16 items)", phone.Do("pick SfTabView 2"));
            Assert.DoesNotContain("| \"پرداخت شده\" |", phone.Screen);
            // Another loan from the picker reloads the lists (the unpaid tab stays selected).
            phone.Do("tap Btn_Vam");
            // The second loan in the picker shows 7 installments on the unpaid tab, which stays
            // selected.
            phone.Do("tap VamList#1");
            Wait(phone, "ListView (7 items)");
            // Screen is reassigned because Wait does not update it.
            Assert.Contains("وام خرید کالا", phone.Screen = phone.Host.Screen());
        }

        [Fact]
        public void PayOwnInstallmentFromAccount()
        {
            // The loaded marker is the default amount, 40000000, placed in the entry.
            using var phone = Open(2, "Btn_LoanPayment", "Galridex_InstallmentPaymentMain", "\"40000000\"");
            var before = phone.Bank.Account(100245871).Balance;
            Assert.Contains("Btn_IPG_Payment", phone.Host.Screen());
            phone.Do("tap Btn_Submit");
            Wait(phone, "Galridex_InstallmentPaymentToken");
            phone.Do("type TokenEntry " + phone.Bank.LastSmsCode("09121234567"));
            phone.Do("tap Btn_Submit");
            Wait(phone, "پرداخت قسط با موفقیت انجام شد");
            Assert.Contains("280,000,000 ریال", phone.Screen = phone.Host.Screen());
            // Worked example: 40,000,000 leaves the account and the paid installments rise from 8
            // to 10, so 24 minus 10 leaves 14, with 280,000,000 still owed.
            Assert.Equal(before - 40000000, phone.Bank.Account(100245871).Balance);
            var loan = phone.Bank.Loan(5501234);
            Assert.Equal(10, loan.Installments.Count(g => g.Remain == 0));
            phone.Do("tap Btn_Home");
            Assert.Contains("\"تعداد اقساط مانده\" | \"14\" | \"مانده وام\" | \"280,000,000 ریال\"", phone.Do("pick MainTabView 2"));
        }

        [Fact]
        public void PaymentRefusesAmountOverBalanceAndWrongCode()
        {
            using var phone = Open(2, "Btn_LoanPayment", "Galridex_InstallmentPaymentMain", "\"40000000\"", gateways: false);
            // With the gateways cleared, the page offers no gateway button.
            Assert.DoesNotContain("Btn_IPG_Payment", phone.Host.Screen());
            // 200,000,000 is above the balance and is refused before any code is sent.
            phone.Do("type PriceEntry 200000000");
            Assert.Contains("موجودی حساب شما کافی نیست", phone.Do("tap Btn_Submit"));
            phone.Do("type PriceEntry 40000000");
            phone.Do("tap Btn_Submit");
            Wait(phone, "Galridex_InstallmentPaymentToken");
            phone.Do("type TokenEntry 000000");
            phone.Do("tap Btn_Submit");
            Wait(phone, "رمز یکبارمصرف اشتباه است");
            // The wrong code leaves the loan at 8 paid installments.
            Assert.Equal(8, phone.Bank.Loan(5501234).Installments.Count(g => g.Remain == 0));
        }

        [Fact]
        public void InstallmentThroughGatewayReturnsByAppLink()
        {
            using var phone = Open(2, "Btn_IPGGVAM", "Galridex_IPGInstallmentPaymentMain", "درگاه پرداخت به پرداخت ملت");
            Wait(phone, "\"40000000\"");
            phone.Do("tap Btn_Submit");
            Gateway(phone, true);
            Wait(phone, "انتقال موفق");
            Assert.Contains("LA_GhestCount Label \"10\"", phone.Screen = phone.Host.Screen());
            // The gateway result page shows the remaining amount without digit grouping, unlike
            // the dashboard.
            Assert.Contains("LA_Mandeh Label \"280000000\"", phone.Screen);
            Assert.Equal(10, phone.Bank.Loan(5501234).Installments.Count(g => g.Remain == 0));
        }

        [Fact]
        public void GatewayRefusesAmountOverMaximumAndUnpaidRequestFails()
        {
            using var phone = Open(2, "Btn_IPGGVAM", "Galridex_IPGInstallmentPaymentMain", "درگاه پرداخت به پرداخت ملت");
            Wait(phone, "\"40000000\"");
            phone.Do("type PriceEntry 600000000");
            phone.Do("tap Btn_Submit");
            // 600,000,000 is over the gateway's 500,000,000 maximum and is refused before the
            // browser opens.
            Wait(phone, "حداکثر مبلغ برای این درگاه  500000000ریال می باشد");
            phone.Do("type PriceEntry 20000000");
            phone.Do("tap Btn_Submit");
            // Cancelling at the gateway still returns a link; the app shows failure and the loan
            // keeps 8 paid.
            Gateway(phone, false);
            Wait(phone, "انتقال ناموفق");
            Assert.Equal(8, phone.Bank.Loan(5501234).Installments.Count(g => g.Remain == 0));
            // A link that comes while logged out leaves the page as it is.
            phone.Do("tap Btn_Home");
            Wait(phone, "Galridex_MainPage");
            phone.Do("tap Btn_Logout");
            phone.Do("tap Btn_ConFirmExit");
            Wait(phone, "Galridex_LoginPage");
            // While logged out, a link with an unknown payment ID leaves the login page as it is,
            // and a link with no ID must not throw.
            Assert.Contains("Galridex_LoginPage", phone.Do("link solvovia://ipg?FinatialPaymentID=" + Guid.NewGuid()));
            Assert.DoesNotContain("the app threw", phone.Do("link solvovia://ipg"));
        }

        [Fact]
        public void InstallmentOfAnotherCustomerThroughGateway()
        {
            using var phone = Open(2, "Btn_LoanPaymentForOthers", "Galridex_InstallmentPaymentForOthersMain", "Btn_Loan");
            // Another customer's loan is looked up by number before its installment of 10,000,000
            // is offered.
            phone.Do("type LoanEntry 5502410");
            phone.Do("tap Btn_Loan");
            Wait(phone, "\"10000000\"");
            phone.Do("tap Btn_Submit");
            Gateway(phone, true);
            Wait(phone, "انتقال موفق");
            Assert.Contains("LA_Name Label \"قرض الحسنه عادی\"", phone.Screen = phone.Host.Screen());
            Assert.Contains("LA_GhestCount Label \"6\"", phone.Screen);
            Assert.Equal(6, phone.Bank.Loan(5502410).Installments.Count(g => g.Remain == 0));
        }

        [Fact]
        public void DepositThroughGatewayReturnsByAppLink()
        {
            using var phone = Open(1, "Btn_IPGHesab", "Galridex_IPGHesab", "درگاه پرداخت به پرداخت ملت");
            var before = phone.Bank.Account(100245871).Balance;
            phone.Do("type PriceEntry 5000000");
            phone.Do("tap Btn_Submit");
            Gateway(phone, true);
            Wait(phone, "انتقال موفق");
            // The expected label uses the n0 format so its comma grouping matches the app's.
            Assert.Contains("LA_Mojodi Label \"" + (before + 5000000).ToString("n0"), phone.Screen = phone.Host.Screen());
            Assert.Equal(before + 5000000, phone.Bank.Account(100245871).Balance);
        }
    }
}
