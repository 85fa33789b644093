/*
 * Checks the accounts tab: the statement as a list and as a PDF, transfers to another account, and
 * transfers from the account to a card. Each test ends by checking the bank's stored balances and
 * logs. OnAccountsTab gives a signed-in Phone already on tab 1, and Shown waits up to 20 seconds
 * for a marker, then returns a fresh show dump or fails with the screen. Transfers follow the same
 * order: enter the details, submit, take the SMS code from the bank, submit again, then read the
 * receipt.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace SolvoVia.Tests
{
    // The account statement, account to account and account to card, from the dashboard.
    public class HesabTests
    {
        /// <summary>
        /// The caller owns the returned Phone and must dispose it, which each test does with using.
        /// </summary>
        static Phone OnAccountsTab()
        {
            var phone = new Phone();
            phone.SignIn();
            phone.Do("pick MainTabView 1");
            return phone;
        }

        /// <summary>
        /// Returns a new show result, so assertions see the page after it loaded rather than the
        /// Screen left by the last command.
        /// </summary>
        static string Shown(Phone phone, string text) =>
            phone.Host.WaitFor(text, TimeSpan.FromSeconds(20)) ? phone.Do("show") : throw new Xunit.Sdk.XunitException(phone.Host.Screen());

        [Fact]
        public void StatementLastRowsNewestFirstAndPdf()
        {
            using var phone = OnAccountsTab();
            phone.Do("tap Btn_khardeshHesab");
            phone.Do("tap Btn_Show");
            // The last rows are listed newest first. Row #0 is a withdrawal of 350,000 leaving
            // 185,400,000, and rows #1 and #7 are deposits.
            var rows = Shown(phone, "Gardesh ListView (8 items)");
            Assert.Contains("#0 \"−\" | \"برداشت\"", rows);
            Assert.Contains("\"350,000\" | \"مانده : \" | \"185,400,000\"", rows);
            Assert.Contains("#1 \"+\" | \"واریز\"", rows);
            Assert.Contains("#7 \"+\" | \"واریز\"", rows);
            Assert.Contains("\"120,000,000\"", rows);
            phone.Do("tap Btn_Back");
            phone.Do("tap Btn_ShowTopNGetPdf");
            // The app hands the PDF to the host as an opened entry of the form file followed by a
            // path; Substring(5) drops that prefix and its space.
            var pdf = File.ReadAllText(phone.Host.Opened.Last(o => o.StartsWith("file ")).Substring(5));
            Assert.StartsWith("%PDF", pdf);
            // The PDF text reports the same 8 rows as the list.
            Assert.Contains("ROWS: 8", pdf);
        }

        [Fact]
        public void StatementDateRangeKeepsItsRowsAndRefusesWrongOrder()
        {
            using var phone = OnAccountsTab();
            phone.Do("tap Btn_khardeshHesab");
            // Dates are typed as yyyy-MM-dd relative to today, so the window from 20 to 10 days
            // ago holds the same two rows on any run.
            phone.Do("type FromDatePicker " + DateTime.Today.AddDays(-20).ToString("yyyy-MM-dd"));
            phone.Do("type ToDatePicker " + DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd"));
            phone.Do("tap Btn_ShowFromToDate");
            var rows = Shown(phone, "Gardesh ListView (2 items)");
            Assert.Contains("\"4,870,000\"", rows);
            Assert.Contains("\"30,000,000\"", rows);
            phone.Do("tap Btn_Back");
            // Moving the from date to 5 days ago puts it after the to date of 10 days ago, which
            // is refused without leaving the statement page.
            phone.Do("type FromDatePicker " + DateTime.Today.AddDays(-5).ToString("yyyy-MM-dd"));
            Assert.Contains("تاریخ سمت راست باید کمتر از چپ باشد", phone.Do("tap Btn_ShowFromToDate"));
            Assert.Contains("Galridex_GardeshMain", phone.Screen);
        }

        [Fact]
        public void TransferToFavouriteAccountWithCode()
        {
            using var phone = OnAccountsTab();
            phone.Do("tap Btn_HesabTransfer");
            phone.Do("tap Btn_Favourite");
            phone.Do("pick FavList 0");
            phone.Do("type PriceEntry 2000000");
            phone.Do("tap Btn_Submit");
            // The confirm step shows the destination owner's name from the bank before any code is
            // entered.
            Assert.Contains("مریم احمدی", phone.Screen);
            var code = phone.Bank.LastSmsCode("09121234567");
            // The sms command hands the bank's last outbox text to the app as if from that sender,
            // and the app fills the code entry from it; the result is checked against the bank's
            // own code.
            Assert.Contains($"TokenEntry BorderlessEntry \"{code}\"", phone.Do("sms 983000941700 " + phone.Bank.Outbox.Last().Text));
            phone.Do("tap Btn_Submit");
            var sanad = phone.Bank.Data.TransferLog.Last().SanadId.Value;
            Assert.Contains($"Lbl_Rahgiri Label \"{sanad}\"", Shown(phone, "Galridex_TransferHesabReciption"));
            // Worked example: 185,400,000 minus 2,000,000 gives 183,400,000 on the source, the
            // destination ends at 98,000,000, and both statement rows carry the same document ID.
            Assert.Equal(183400000, phone.Bank.Account(100245871).Balance);
            Assert.Equal(98000000, phone.Bank.Account(100378104).Balance);
            Assert.Contains(phone.Bank.Account(100245871).Rows, r => r.SanadId == sanad && r.Bardasht == 2000000);
            Assert.Contains(phone.Bank.Account(100378104).Rows, r => r.SanadId == sanad && r.Variz == 2000000);
            phone.Do("tap Btn_Back");
            Assert.Contains("183,400,000 ریال", phone.Do("pick MainTabView 1"));
        }

        [Fact]
        public void TransferRefusesSameAccountOverBalanceAndWrongCode()
        {
            using var phone = OnAccountsTab();
            phone.Do("tap Btn_HesabTransfer");
            phone.Do("type HesabDestinationEntry 100245871");
            phone.Do("type PriceEntry 1000");
            // The same source and destination are refused; 100245872 is then typed only to get
            // past that check.
            Assert.Contains("حساب مبدا و مقصد نمی تواند یکسان باشد", phone.Do("tap Btn_Submit"));
            phone.Do("type HesabDestinationEntry 100245872");
            // One rial over 180,400,000 is refused, while exactly 180,400,000 goes on to the code
            // step.
            phone.Do("type PriceEntry 180400001");
            Assert.Contains("موجودی حساب شما کافی نیست", phone.Do("tap Btn_Submit"));
            // An empty amount must not make the app throw.
            Assert.DoesNotContain("the app threw", phone.Do("type PriceEntry"));
            phone.Do("type PriceEntry 180400000");
            phone.Do("tap Btn_Submit");
            phone.Do("type TokenEntry 000000");
            Assert.Contains("رمز یکبارمصرف اشتباه است", phone.Do("tap Btn_Submit"));
            // The wrong code leaves the bank balance at 185,400,000.
            Assert.Equal(185400000, phone.Bank.Account(100245871).Balance);
        }

        [Fact]
        public void AccountToOtherBankCardTakesAmountPlusWage()
        {
            using var phone = OnAccountsTab();
            phone.Do("tap Btn_HesabToCard");
            phone.Do("type CardDestinationEntry 6219861330475822");
            phone.Do("type PriceEntry 20000000");
            phone.Do("type DescriptionEntry kharid & ersal");
            phone.Do("tap Btn_Submit");
            // For 20,000,000 to a card of another bank the wage is 33,200, so the account pays
            // 20,033,200. That takes 185,400,000 down to 165,366,800, the balance shown on the
            // receipt.
            Assert.Contains("Lbl_Karmozd Label \"33,200\"", phone.Screen);
            Assert.Contains("امیر نوروزی", phone.Screen);
            phone.Do("type TokenEntry " + phone.Bank.LastSmsCode("09121234567"));
            phone.Do("tap Btn_Submit");
            var sanad = phone.Bank.Data.TransferLog.Last().SanadId.Value;
            Assert.Contains($"Lbl_Rahgiri Label \"{sanad}\"", Shown(phone, "Galridex_TransferHesabToCardZalvotoReciption"));
            Assert.Contains("موجودی 165,366,800 ریال", phone.Screen);
            Assert.Equal(185400000 - 20033200, phone.Bank.Account(100245871).Balance);
            // The bank log keeps the typed description as the tail after a separator, ampersand
            // included.
            Assert.EndsWith(" - kharid & ersal", phone.Bank.Data.TransferLog.Last().Description);
            phone.Do("tap Btn_GetText");
            // Sharing the receipt opens a share-text entry that carries the tracking code.
            Assert.Contains(phone.Host.Opened, o => o.StartsWith("share-text") && o.Contains("کد رهگیری: " + sanad));
            phone.Do("tap Btn_Favourite");
            // Saving the destination as a favorite uses the owner's name and bank name from the
            // bank as its description.
            Assert.Equal("امیر نوروزی بانک سامان", phone.Bank.Data.Favorites.Last().Description);
        }

        [Fact]
        public void AccountToCardRefusesShortCardLowAmountAndNoDescription()
        {
            using var phone = OnAccountsTab();
            phone.Do("tap Btn_HesabToCard");
            phone.Do("type CardDestinationEntry 603799118245");
            phone.Do("type PriceEntry 5000");
            Assert.Contains("شماره کارت مقصد اشتباه می باشد", phone.Do("tap Btn_Submit"));
            phone.Do("type CardDestinationEntry 6037991182456313");
            // Once the card number passes, 5000 is under the 10,000 minimum; at 100,000 only the
            // missing description is left to refuse.
            Assert.Contains("حداقل مبلغ وارد شده 10000  ریال می باشد", phone.Do("tap Btn_Submit"));
            phone.Do("type PriceEntry 100000");
            Assert.Contains("وارد کردن شرح اجباری است", phone.Do("tap Btn_Submit"));
            Assert.Contains("Galridex_TransferHesabToCardZalvotoMain", phone.Screen);
        }
    }
}
