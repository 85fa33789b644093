/*
 * Drives the app through a Phone, which runs a bank server and a phone host on a fresh copy of the
 * bank data. Tests send text commands, match the returned screen dump, and then check the bank's
 * data or the app's Settings directly. Each test builds its own Phone and signs in first. The
 * helpers ChangePassword, Inquire and OpenFavorites hold the shared navigation steps, and Wait
 * polls the host for up to 20 seconds, failing with the current screen.
 */
using System;
using System.Linq;
using SolvoVia.Helper;
using Xunit;

namespace SolvoVia.Tests
{
    // Bill payment, favourites and the password change.
    public class FavoriteBillPasswordTests
    {
        /// <summary>
        /// Polls the host rather than the stored Screen, so after a Wait the field p.Screen still
        /// holds the last Do result; assertions on a page reached by waiting must read
        /// p.Host.Screen() or reassign Screen.
        /// </summary>
        static void Wait(Phone p, string text) => Assert.True(p.Host.WaitFor(text, TimeSpan.FromSeconds(20)), p.Host.Screen());

        /// <summary>
        /// Fills the three fields on the password page of tab 3 and submits. The retype is its own
        /// argument so that a mismatch can be tried. It ends on whatever page or message the submit
        /// produced, so the caller checks the outcome.
        /// </summary>
        static void ChangePassword(Phone p, string old, string neu, string retype)
        {
            p.Do("pick MainTabView 3");
            p.Do("tap Btn_ChangePassword");
            p.Do("type OldPasswordEntry " + old);
            p.Do("type NewPasswordEntry " + neu);
            p.Do("type NewPasswordRetypeEntry " + retype);
            p.Do("tap Btn_Submit");
        }

        [Fact]
        public void ChangedPasswordIsNeededAtTheNextLogin()
        {
            using var p = new Phone();
            p.SignIn();
            ChangePassword(p, "Demo1234", "NewPass99", "NewPass99");
            // A valid change does not finish on submit: the app first asks for the code the bank
            // sends by SMS to the registered mobile.
            Wait(p, "Galridex_PasswordChangeToken");
            p.Do("type TokenEntry " + p.Bank.LastSmsCode("09121234567"));
            Assert.Contains("کلمه عبور با موفقیت تغییر کرد", p.Do("tap Btn_Submit"));
            p.Do("answer بستن");
            Wait(p, "Galridex_MainPage");
            // The app keeps the password as an MD5 hash in Settings, so the check hashes the new
            // plain text the same way.
            Assert.Equal(UserUtility.GenerateMD5("NewPass99"), Settings.Password);
            // The next login is after the bank and the phone start again on their data.
            p.Restart();
            Wait(p, "Galridex_LoginPage");
            // The old password is refused and the new one accepted after the restart, which shows
            // the bank side kept the change on its data.
            p.Login("Demo1234");
            Assert.Contains("نام کاربری و یا کلمه عبور اشتباه است", p.Screen);
            p.Do("tap Btn_َAlertClose");
            p.Login("NewPass99");
            Wait(p, "Galridex_MainPage");
        }

        [Fact]
        public void PasswordChangeRefusesWrongOldMismatchAndWeak()
        {
            using var p = new Phone();
            p.SignIn();
            // Each refusal leaves the change page with its fields still filled, so only the field
            // under test is retyped between submits.
            ChangePassword(p, "Wrong123", "NewPass99", "NewPass99");
            Assert.Contains("کلمه عبور فعلی صحیح نمی باشد", p.Screen);
            p.Do("type OldPasswordEntry Demo1234");
            p.Do("type NewPasswordRetypeEntry NewPass98");
            Assert.Contains("کلمه عبور وارد شده تطابق ندارد", p.Do("tap Btn_Submit"));
            // Now the old password is right and both entries agree, so only the strength rule is
            // left: an all-lowercase password is refused.
            p.Do("type NewPasswordEntry newpass99");
            p.Do("type NewPasswordRetypeEntry newpass99");
            Assert.Contains("می بایست شامل یک حرف بزرگ", p.Do("tap Btn_Submit"));
            Assert.Contains("Galridex_PasswordChangeMain", p.Screen);
            // After all three refusals the bank still holds the MD5 of the original password; the
            // comparison ignores case, so upper or lower hex digits both match.
            Assert.Equal(UserUtility.GenerateMD5("Demo1234"), p.Bank.CustomerOf(3108).Md5Password, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Types a bill ID and payment ID on the bill page and asks the bank; callers read the
        /// outcome from p.Screen.
        /// </summary>
        static void Inquire(Phone p, string bill, string payment)
        {
            p.Do("type BillIDEntry " + bill);
            p.Do("type PaymentIDEntry " + payment);
            p.Do("tap Btn_Inquiry");
        }

        [Fact]
        public void BillIsInquiredPaidWithCodeAndDebitsTheAccount()
        {
            using var p = new Phone();
            p.SignIn();
            // Keeps the bank's own account object, so reading Balance after payment shows the
            // bank-side debit.
            var account = p.Bank.Account(100245871);
            long before = account.Balance;
            p.Do("pick MainTabView 1");
            p.Do("tap Btn_BillPayment");
            Inquire(p, "9174830110125", "21500142");
            Assert.Contains("Lbl_BillName Label \"قبض برق\"", p.Screen);
            Assert.Contains("Lbl_Price Label \"2,150,000\"", p.Screen);
            p.Do("tap Btn_Submit");
            Wait(p, "Galridex_BillPaymentToken");
            p.Do("type TokenEntry " + p.Bank.LastSmsCode("09121234567"));
            p.Do("tap Btn_Submit");
            Wait(p, "Galridex_BillPaymentReciption");
            // Worked example: the price shown on the inquiry, 2,150,000, is the exact debit, so
            // the balance falls by 2,150,000 with no wage.
            Assert.Equal(before - 2150000, account.Balance);
            Assert.True(p.Bank.Data.Bills.Single(b => b.BillId == "9174830110125").Paid);
            // The receipt's tracking label must carry the document ID of the newest transfer log
            // entry; Host.Screen() is read because p.Screen is stale after Wait.
            Assert.Contains($"Lbl_Rahgiri Label \"{p.Bank.Data.TransferLog.Last().SanadId}\"", p.Host.Screen());
        }

        [Fact]
        public void UnknownAndPaidBillsAreRefused()
        {
            using var p = new Phone();
            p.SignIn();
            p.Do("pick MainTabView 1");
            p.Do("tap Btn_BillPayment");
            Inquire(p, "1111111111111", "21500142");
            Assert.Contains("شناسه قبض یا شناسه پرداخت صحیح نمی باشد", p.Screen);
            // An unknown bill must be refused before the account choice popup ever appears.
            Assert.DoesNotContain("== popup popupnotification_Hesab", p.Screen);
            Inquire(p, "4410213340128", "48700335");
            Assert.Contains("این قبض قبلا پرداخت شده است", p.Screen);
            // For a bill already paid, the submit button is not offered at all.
            Assert.DoesNotContain("Btn_Submit", p.Screen);
        }

        /// <summary>
        /// Opens favorites from tab 3 and waits for the card list, which is the tab shown first.
        /// </summary>
        static void OpenFavorites(Phone p)
        {
            p.Do("pick MainTabView 3");
            p.Do("tap Btn_Favorites");
            Wait(p, "ListCardFavorite ListView");
        }

        [Fact]
        public void AddedAccountCardAndShebaShowUnderTheirTabs()
        {
            using var p = new Phone();
            p.SignIn();
            OpenFavorites(p);
            p.Do("tap Btn_AddFavorite");
            p.Do("type HesabDestinationEntry 100412556");
            p.Do("type HesabDescriptionEntry حساب سارا");
            p.Do("tap Btn_SubmitHesab");
            p.Do("tap Btn_AddFavorite");
            p.Do("type CardDestinationEntry 6037991182450001");
            p.Do("type CardDescriptionEntry کارت سارا");
            p.Do("tap Btn_SubmitCard");
            p.Do("tap Btn_AddFavorite");
            p.Do("type ShebaDestinationEntry 110170000000123456789001");
            p.Do("type ShebaDescriptionEntry شبا سارا");
            p.Do("tap Btn_SubmitSheba");
            // The card tab is the default, so a show lists it, with the card number in dashed
            // groups of four. Account favorites sit under tab 1, and Sheba under tab 2, with an ir
            // prefix.
            Assert.Contains("\"کارت سارا\" | \"6037-9911-8245-0001\"", p.Do("show"));
            Assert.Contains("\"حساب سارا\" | \"100412556\"", p.Do("pick SfTabView 1"));
            Assert.Contains("\"شبا سارا\" | \"ir110170000000123456789001\"", p.Do("pick SfTabView 2"));
        }

        [Fact]
        public void EditRenamesAndDeleteRemovesAFavorite()
        {
            using var p = new Phone();
            p.SignIn();
            OpenFavorites(p);
            p.Do("pick SfTabView 1");
            // The first account favorite in the data copy is account 100378104. The rename is sent
            // to the bank, so its stored description is checked there.
            p.Do("tap ListHesabFavorite#0");
            p.Do("tap Btn_Edit");
            p.Do("type FavoriteNameEntry مریم");
            p.Do("tap Btn_ConFirmEdit");
            Assert.Equal("مریم", p.Bank.Data.Favorites.Single(f => f.DefinitionAccount == "100378104").Description);
            p.Do("tap ListHesabFavorite#0");
            p.Do("tap Btn_DeleteFav");
            p.Do("tap بلی");
            Assert.DoesNotContain(p.Bank.Data.Favorites, f => f.DefinitionAccount == "100378104");
            // The list dropping to 0 items shows that this was the only account favorite.
            Assert.Contains("ListHesabFavorite ListView (0 items)", p.Do("show"));
        }

        [Fact]
        public void AddRefusesBadCardEmptyDescriptionAndUnknownAccount()
        {
            using var p = new Phone();
            p.SignIn();
            OpenFavorites(p);
            p.Do("tap Btn_AddFavorite");
            p.Do("type CardDestinationEntry 6037991182450002");
            p.Do("type CardDescriptionEntry کارت");
            // This card number is refused by the app before any bank call. The next number passes
            // that check, but the bank call fails and shows a system error popup that has to be
            // closed.
            Assert.Contains("شماره کارت اشتباه است", p.Do("tap Btn_SubmitCard"));
            p.Do("type CardDestinationEntry 6037991182456313");
            Assert.Contains("خطای سیستمی لطفا دوباره تلاش کنید", p.Do("tap Btn_SubmitCard"));
            p.Do("answer بستن");
            p.Do("type ShebaDestinationEntry 110170000000123456789001");
            // A Sheba number with an empty description is refused.
            Assert.Contains("وارد کردن شرح اجباری است", p.Do("tap Btn_SubmitSheba"));
            p.Do("type HesabDestinationEntry 999999999");
            p.Do("type HesabDescriptionEntry حساب");
            Assert.Contains("حساب مقصد اشتباه می باشد", p.Do("tap Btn_SubmitHesab"));
            // Every add was refused, so the four favorites in the data copy are unchanged.
            Assert.Equal(4, p.Bank.Data.Favorites.Count);
        }
    }
}
