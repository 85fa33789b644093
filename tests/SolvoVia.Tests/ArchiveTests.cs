/*
 * Drives the app on a test phone through Phone commands and checks the receipt archive end to end.
 * Each test signs in, opens the archive, reads the rendered list as text and finds rows by the
 * "#index" at the start of each line. Receipt opens one row, shares its picture and then its text,
 * and goes back so the list shows again for the next call. The picture's fields are read from the
 * file named in the host's last "share-file" entry.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace SolvoVia.Tests
{
    // The receipt archive, its filters, and the receipt of each kind with its picture and text.
    public class ArchiveTests
    {
        static readonly PersianCalendar Pc = new PersianCalendar();
        /// <summary>
        /// Returns today's Persian calendar date minus daysAgo as zero-padded yyyy/MM/dd, the form
        /// of the date cells tapped in the search view; Fa(0) is today.
        /// </summary>
        static string Fa(int daysAgo) { var d = DateTime.Now.AddDays(-daysAgo); return $"{Pc.GetYear(d):0000}/{Pc.GetMonth(d):00}/{Pc.GetDayOfMonth(d):00}"; }

        /// <summary>
        /// Waits up to 20 seconds for the text. On timeout the test fails with the current screen
        /// as its message; otherwise it returns a fresh screen dump.
        /// </summary>
        static string Shown(Phone p, string text) =>
            p.Host.WaitFor(text, TimeSpan.FromSeconds(20)) ? p.Do("show") : throw new Xunit.Sdk.XunitException(p.Host.Screen());

        static string OpenArchive(Phone p, int rows)
        {
            p.Do("pick MainTabView 3");
            p.Do("tap Btn_Archive");
            // The row count is part of the awaited text, so this also checks how many rows the
            // list holds.
            return Shown(p, $"ListArchiveCard ListView ({rows} items)");
        }

        /// <summary>The index of the archive row whose line holds the text.</summary>
        static int Row(string screen, string text) =>
            int.Parse(Regex.Match(screen, @"^\s*#(\d+) .*" + Regex.Escape(text), RegexOptions.Multiline).Groups[1].Value);

        /// <summary>Opens row i, shares its picture and its text; returns the picture's fields and the text.</summary>
        static (string pic, string text) Receipt(Phone p, int i, string page)
        {
            Shown(p, "ListArchiveCard");
            // The screen returned by the tap must name the page after "== ", which confirms which
            // receipt page opened.
            Assert.Contains("== " + page, p.Do($"tap ListArchiveCard#{i}"));
            p.Do("tap Btn_Getpic");
            // Substring(11) drops the 11-character "share-file " prefix to leave the path. Last
            // picks the newest share, so files from earlier receipts are ignored.
            var pic = File.ReadAllText(p.Host.Opened.Last(o => o.StartsWith("share-file ")).Substring(11));
            p.Do("tap Btn_GetText");
            // The text keeps its "share-text " prefix; callers only use Contains on it.
            var text = p.Host.Opened.Last(o => o.StartsWith("share-text "));
            p.Do("back");
            return (pic, text);
        }

        [Fact]
        public void TransferIsListedFirstWithItsAmountAndReference()
        {
            using var p = new Phone();
            p.SignIn();
            p.Do("pick MainTabView 1");
            p.Do("tap Btn_HesabTransfer");
            p.Do("type HesabDestinationEntry 100378104");
            p.Do("type PriceEntry 2345000");
            p.Do("tap Btn_Submit");
            p.Do("type TokenEntry " + p.Bank.LastSmsCode("09121234567"));
            p.Do("tap Btn_Submit");
            Shown(p, "Galridex_TransferHesabReciption");
            var sanad = p.Bank.Data.TransferLog.Last().SanadId.Value;
            p.Do("tap Btn_Back");
            // The new transfer makes nine rows, where the other tests start with eight.
            var list = OpenArchive(p, 9);
            // Row returns the number after "#" on the first line that holds the text, and
            // int.Parse throws if no line does. Here 0 means the new transfer is the top row.
            Assert.Equal(0, Row(list, "\"100378104\" | \"مبلغ\" | \"2,345,000 ریال\""));
            var (pic, text) = Receipt(p, 0, "Galridex_Archive_LocalReciption");
            Assert.Contains($"\"REF\":\"{sanad}\"", pic);
            Assert.Contains("\"AMOUNT\":\"2,345,000\"", pic);
            Assert.Contains("\"STATUS\":\"CONFIRMED\"", pic);
            Assert.Contains("مبلغ: 2,345,000 ریال", text);
            Assert.Contains("کد رهگیری: " + sanad, text);
        }

        [Fact]
        public void DateAndPriceCriteriaAndTypeReturnOnlyMatchingRows()
        {
            using var p = new Phone();
            p.SignIn();
            OpenArchive(p, 8);
            p.Do("tap Btn_Search");
            p.Do("tap " + Fa(1));
            p.Do("answer " + Fa(11));
            p.Do("tap " + Fa(0));
            p.Do("answer " + Fa(6));
            p.Do("tap Btn_ShowFromToDate");
            var rows = Shown(p, "ListArchiveCard ListView (2 items)");
            Assert.Contains("\"10,000,000 ریال\"", rows);
            Assert.Contains("\"25,000,000 ریال\"", rows);
            p.Do("tap Btn_Search");
            p.Do("pick SfTabView 1");
            p.Do("type PriceFrom 4000000");
            p.Do("type PriceTO 12000000");
            // Both bounds are inclusive, since 12,000,000 is among the four rows.
            p.Do("tap Btn_ShowPriceFilter");
            rows = Shown(p, "ListArchiveCard ListView (4 items)");
            foreach (var price in new[] { "4,870,000", "8,000,000", "10,000,000", "12,000,000" })
                Assert.Contains($"\"{price} ریال\"", rows);
            rows = p.Do("pick CMB_Type 7");
            Assert.Contains("ListArchiveCard ListView (1 items)", rows);
            Assert.Contains("#0 \"پرداخت قسط\" | \"مبدا\" | \"100245872\" | \"مقصد\" | \"5501877\"", rows);
            // A search with a type chosen keeps the other types' rows for the type box.
            p.Do("tap Btn_Search");
            Assert.Contains("ListArchiveCard ListView (1 items)", p.Do("tap Btn_ShowFromToDate"));
            Assert.Contains("ListArchiveCard ListView (2 items)", p.Do("pick CMB_Type 0"));
        }

        [Fact]
        public void EachReceiptKindOpensFromItsRowAndSharesPictureAndText()
        {
            using var p = new Phone();
            p.SignIn();
            var list = OpenArchive(p, 8);
            // Where a number appears in more than one row, an extra column pins the row. For
            // example, 100245872 is also the source of the installment row, so it is matched
            // together with the column that follows it.
            foreach (var (dest, page, title, sanad) in new[]
            {
                ("\"100378104\"", "Galridex_Archive_LocalReciption", "TRANSFER RECEIPT", 7300101),
                ("\"100245872\" | \"مبلغ\"", "Galridex_Archive_IPGLocalReciption", "TRANSFER RECEIPT", 7300109),
                ("\"6104339027165483\"", "Galridex_Archive_TransferHesanToCardReciption", "ACCOUNT TO CARD RECEIPT", 7300105),
                ("\"6037991182456313\"", "Galridex_Archive_TransferCardReciption", "CARD TO CARD RECEIPT", 7300104),
                ("\"IR220170000000108834265007\"", "Galridex_Archive_ShabaReciption", "SHEBA TRANSFER RECEIPT", 7300106),
                ("\"4410213340128\"", "Galridex_Archive_BillReciption", "BILL PAYMENT RECEIPT", 7300102),
                ("\"5501234\" | \"مقصد\"", "Galridex_Archive_IPGLoanReciption", "LOAN PAYMENT RECEIPT", 7300108),
                ("\"5501877\"", "Galridex_Archive_LoanReciption", "LOAN PAYMENT RECEIPT", 7300107),
            })
            {
                var (pic, text) = Receipt(p, Row(list, dest), page);
                Assert.Contains($"\"TITLE\":\"{title}\"", pic);
                // Requiring ,"DESC" right after the reference stops a longer number that starts
                // with the same digits from passing.
                Assert.Contains($"\"REF\":\"{sanad}\",\"DESC\"", pic);
                Assert.Contains("\"STATUS\":\"CONFIRMED\"", pic);
                Assert.Contains("کد رهگیری: " + sanad, text);
            }
            // After a shared receipt the session countdown runs again.
            Config.SessionTimeOut = 5000;
            p.Do($"tap ListArchiveCard#{Row(list, "\"100245872\" | \"مبلغ\"")}");
            p.Do("tap Btn_Getpic");
            // As in Shown, a failure reports the screen dump.
            Assert.True(p.Host.WaitFor("Galridex_LoginPage", TimeSpan.FromSeconds(20)), p.Host.Screen());
        }
    }
}
