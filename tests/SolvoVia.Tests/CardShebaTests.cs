/*
 * These tests drive a simulated phone through the app with text commands (tap, type, pick, answer,
 * back, show) and check both what the screen shows and the simulated bank's state: transfer log,
 * balances, card status and sent SMS. Each test builds its own Phone, signs in, and disposes it
 * through using. CardToCard and Sheba fill a transfer's first page and submit it, landing on the
 * token page. The one-time code is read from the bank's last SMS to the mobile, and Wrong turns it
 * into one that cannot match. Every refused path asserts the savings balance is still 185,400,000.
 */
using System;
using System.Linq;
using Xunit;

namespace SolvoVia.Tests
{
    // Card to card, PIN2, the sheba transfer and blocking a card, from the dashboard.
    public class CardShebaTests
    {
        const string Mobile = "09121234567";
        const long Savings = 100245871; // the account of the dashboard's first card 6100-2144-3912-0752

        /// <summary>
        /// Returns the latest code sent to the mobile, so call it only after the step that issued
        /// the code for the current page.
        /// </summary>
        static string Code(Phone p) => p.Bank.LastSmsCode(Mobile);
        /// <summary>
        /// Replaces the first digit with the next one modulo 10 and keeps the rest, so the result
        /// always differs from the real code: "4821" becomes "5821" and "9301" becomes "0301". It
        /// expects the code to start with a digit.
        /// </summary>
        static string Wrong(string code) => (char)('0' + (code[0] - '0' + 1) % 10) + code[1..];

        /// <summary>Card to card from the dashboard's first card, up to its token page.</summary>
        static void CardToCard(Phone p, string dest)
        {
            p.Do("tap Btn_TransferCartToCart");
            p.Do("type CardDestinationEntry " + dest);
            // The refusal test shows that 40,000 falls under the 50,000 minimum, so this amount
            // passes that check.
            p.Do("type PriceEntry 1000000");
            p.Do("tap Btn_Submit");
        }

        [Fact]
        public void CardToCardMovesAmountAndFeeAndShowsReceipt()
        {
            using var p = new Phone();
            p.SignIn();
            CardToCard(p, "کارت 6037-9911-8245-6313 رضا"); // pasted: the first 16 digits are kept
            // The bank name and recipient come from the bank's data for the destination card. The
            // next assertions read p.Screen, which holds the text this show returned.
            Assert.Contains("Lbl_BankName Label \"بانک ملی ایران\"", p.Do("show"));
            Assert.Contains("Lbl_DestinationName Label \"رضا محمدی\"", p.Screen);
            Assert.Contains("Lbl_Karmozd Label \"7,200\"", p.Screen);
            p.Do("type TokenEntry " + Code(p));
            p.Do("tap Btn_Submit");
            // Completion is awaited for up to 20 seconds, and the screen dump becomes the failure
            // message.
            Assert.True(p.Host.WaitFor("Galridex_TransferCardReciption", TimeSpan.FromSeconds(20)), p.Host.Screen());
            var log = p.Bank.Data.TransferLog.Last();
            Assert.Contains($"Lbl_Rahgiri Label \"{log.SanadId}\"", p.Host.Screen());
            Assert.Equal((1000000L, 7200), (log.Price.Value, log.Charge.Value));
            // The fee is added to the amount: 185,400,000 − (1,000,000 + 7,200) = 184,392,800.
            Assert.Equal(185400000 - 1007200, p.Bank.Account(Savings).Balance);
        }

        [Fact]
        public void CardToCardRefusesShortAndUnknownCardAndWrongCode()
        {
            using var p = new Phone();
            p.SignIn();
            // Only 12 digits, so the first submit is refused.
            CardToCard(p, "603799118245");
            Assert.Contains("شماره کارت وارد شده صحیح نمی باشد", p.Screen);
            // 16 digits, but no card with this number is known, so it is refused with the same
            // message.
            p.Do("type CardDestinationEntry 6037990000000006");
            Assert.Contains("شماره کارت وارد شده صحیح نمی باشد", p.Do("tap Btn_Submit"));
            p.Do("type CardDestinationEntry 6037991182456313");
            p.Do("type PriceEntry 40000");
            Assert.Contains("حداقل مبلغ باید 50000 باشد", p.Do("tap Btn_Submit"));
            p.Do("type PriceEntry 1000000");
            Assert.Contains("Galridex_TransferCardToken", p.Do("tap Btn_Submit"));
            p.Do("type TokenEntry " + Wrong(Code(p)));
            Assert.Contains("رمز یکبارمصرف اشتباه است", p.Do("tap Btn_Submit"));
            // None of the refusals, including the wrong code, changed the balance.
            Assert.Equal(185400000, p.Bank.Account(Savings).Balance);
        }

        [Fact]
        public void Pin2ShowsTheSevenCharacterCodeTheBankIssuedForTheCard()
        {
            using var p = new Phone();
            p.SignIn();
            p.Do("tap Btn_GetOtp2Card");
            p.Do("type PriceEntry 0");
            Assert.Contains("مبلغ وارد شده صحیح نمی باشد", p.Do("tap Btn_Submit"));
            p.Do("answer بستن");
            p.Do("type PriceEntry 2500000");
            p.Do("tap Btn_Submit");
            // The code is shown one character per label, Lbl_1 to Lbl_7, so the labels are joined
            // in order.
            var shown = string.Concat(Enumerable.Range(1, 7).Select(i => ((Xamarin.Forms.Label)p.Host.Find("Lbl_" + i)).Text));
            Assert.Matches("^[0-9]{7}$", shown);
            // The SMS masks the card, keeping its first six and last four digits.
            Assert.StartsWith($"رمز دوم پویا {shown} کارت 610021******0752", p.Bank.Outbox.Last().Text);
            Assert.Contains($"== clipboard \"{shown}\"", p.Do("tap Btn_Copy"));
        }

        /// <summary>Sheba transfer from the dashboard's first account, up to the submit of its first page.</summary>
        static void Sheba(Phone p, string sheba)
        {
            p.Do("pick MainTabView 1");
            p.Do("tap Btn_ShabaTransfer");
            // With null, the first favourite is picked. It fills the destination with 24 digits
            // and no IR prefix.
            if (sheba == null)
            {
                p.Do("tap Btn_Favourite");
                Assert.Contains("CardDestinationEntry BorderlessEntry \"550120000000004527719031\"", p.Do("tap FavList#0"));
            }
            else p.Do("type CardDestinationEntry " + sheba);
            p.Do("type PriceEntry 3000000");
            p.Do("type DescriptionEntry اجاره");
            p.Do("tap Btn_Submit");
        }

        [Fact]
        public void ShebaFromFavouritesDebitsAmountAndFeeAndShowsReceipt()
        {
            using var p = new Phone();
            p.SignIn();
            Sheba(p, null);
            Assert.Contains("Lbl_DestinationName Label \"زهرا حسینی\"", p.Screen);
            Assert.Contains("Lbl_Karmozd Label \"2,400\"", p.Screen);
            p.Do("type TokenEntry " + Code(p));
            p.Do("tap Btn_Submit");
            Assert.True(p.Host.WaitFor("Galridex_TransferShebaReciption", TimeSpan.FromSeconds(20)), p.Host.Screen());
            var log = p.Bank.Data.TransferLog.Last();
            // The screen is reloaded here because WaitFor moved to the receipt page without a Do
            // call.
            Assert.Contains($"Lbl_Rahgiri Label \"{log.SanadId}\"", p.Screen = p.Host.Screen());
            Assert.Contains("Lbl_DestinationName Label \"زهرا حسینی\"", p.Screen);
            Assert.Contains("Img_BankImage Image", p.Screen);
            // The logged destination carries the IR prefix even though the favourite filled the
            // entry without it.
            Assert.Equal("IR550120000000004527719031", log.DestinationId);
            // The statement row ends with the recipient's name and the typed description, joined
            // by " - ".
            Assert.EndsWith("زهرا حسینی - اجاره", p.Bank.Account(Savings).Rows.Last(r => r.Bardasht == 3000000).Description);
            // 3,000,000 plus the 2,400 fee gives 3,002,400.
            Assert.Equal(185400000 - 3002400, p.Bank.Account(Savings).Balance);
        }

        [Fact]
        public void ShebaRefusesWrongLengthBadCheckDigitAndWrongCode()
        {
            using var p = new Phone();
            p.SignIn();
            // Only 22 digits follow IR, so the length check refuses this number on the first page.
            Sheba(p, "IR2201700000001088342650");
            Assert.Contains("شماره شبا وارد شده نادرست است!", p.Screen);
            p.Do("type CardDestinationEntry IR230170000000108834265007");
            Assert.Contains("شماره شبا  درست نیست", p.Do("tap Btn_Submit"));
            p.Do("type CardDestinationEntry IR220170000000108834265007");
            Assert.Contains("Galridex_TransferShebaToken", p.Do("tap Btn_Submit"));
            p.Do("type TokenEntry " + Wrong(Code(p)));
            Assert.Contains("رمز یکبارمصرف اشتباه است", p.Do("tap Btn_Submit"));
            Assert.Equal(185400000, p.Bank.Account(Savings).Balance);
            // A refused submit leaves the session countdown running.
            p.Do("back");
            p.Do("back");
            // SessionTimeOut is a static setting. Five seconds lets the countdown expire well
            // inside the 20-second wait.
            Config.SessionTimeOut = 5000;
            Sheba(p, "IR2201700000001088342650");
            Assert.Contains("شماره شبا وارد شده نادرست است!", p.Screen);
            // The login page appears even though the last submit was refused, which shows the
            // countdown kept running.
            Assert.True(p.Host.WaitFor("Galridex_LoginPage", TimeSpan.FromSeconds(20)), p.Host.Screen());
        }

        [Fact]
        public void BlockedCardIsMarkedAndRefusesTransfers()
        {
            using var p = new Phone();
            p.SignIn();
            p.Do("tap Btn_LockCard");
            p.Do("pick Cmb_Reason 0");
            p.Do("tap Btn_Submit");
            Assert.Contains("این عملیات غیرقابل برگشت بوده", p.Screen);
            p.Do("type TokenEntry " + Code(p));
            Assert.Contains("کارت با موفقیت غیر فعال شد", p.Do("tap Btn_Submit"));
            var card = p.Bank.Card("6100214439120752");
            // Choosing reason index 0 stores BlockReason 3 and moves Status to 2. An unblocked
            // card stays at 1, as the last test checks.
            Assert.Equal((2, 3), (card.Status, card.BlockReason));
            Assert.Contains("Galridex_MainPage", p.Do("tap Btn_Submit"));
            // The dashboard's first card is now blocked, so the card-to-card submit fails with the
            // invalid-card message.
            CardToCard(p, "6037991182456313");
            Assert.Contains("شماره کارت وارد شده صحیح نمی باشد", p.Screen);
            Assert.Equal(185400000, p.Bank.Account(Savings).Balance);
            p.Do("back");
            p.Do("tap Btn_Logout");
            p.Do("tap Btn_ConFirmExit");
            Assert.True(p.Host.WaitFor("Galridex_LoginPage", TimeSpan.FromSeconds(20)), p.Host.Screen());
            p.Login();
            // A fresh login is needed before the dashboard shows the card's blocked label.
            Assert.True(p.Host.WaitFor("مسدود (سرقت)", TimeSpan.FromSeconds(20)), p.Host.Screen());
        }

        [Fact]
        public void BlockCardRefusesNoReasonAndWrongCode()
        {
            using var p = new Phone();
            p.SignIn();
            p.Do("tap Btn_LockCard");
            // Submitting with no reason picked raises an alert, which the next step closes.
            Assert.Contains("لطفا دلیل مسدودسازی را انتخاب فرمایید", p.Do("tap Btn_Submit"));
            p.Do("answer بستن");
            p.Do("pick Cmb_Reason 2");
            p.Do("tap Btn_Submit");
            p.Do("type TokenEntry " + Wrong(Code(p)));
            Assert.Contains("رمز یکبارمصرف اشتباه است", p.Do("tap Btn_Submit"));
            // A wrong code leaves the card at Status 1.
            Assert.Equal(1, p.Bank.Card("6100214439120752").Status);
        }
    }
}
