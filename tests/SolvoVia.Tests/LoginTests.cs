/*
 * Covers sign-up with the SMS code, login refusals, the dashboard figures, balance refresh, the
 * welcome SMS and fingerprint settings, logout and the session timeout. Each test builds a Phone
 * on fresh bank data and drives it with commands. Besides the screen, tests check the app's
 * Settings and the bank's record for customer 3108.
 */
using System;
using SolvoVia.Helper;
using Xunit;

namespace SolvoVia.Tests
{
    // Registration, login and the dashboard.
    public class LoginTests
    {
        [Fact]
        public void RegisterWithSmsCode()
        {
            using var phone = new Phone();
            phone.Do("type MobileNumberEntry 09121234567");
            phone.Do("type NationalCodeEntry 3521976041");
            phone.Do("tap Btn_Register");
            phone.Do("type TokenEntry 000000");
            // A wrong code is refused on the confirm step. Btn_Update must then open no popup, and
            // the bank's real code completes registration.
            Assert.Contains("رمز یکبار مصرف صحیح نمی باشد", phone.Do("tap تایید و ثبت نام"));
            Assert.DoesNotContain("== popup", phone.Do("tap Btn_Update"));
            phone.Do("type TokenEntry " + phone.Bank.LastSmsCode("09121234567"));
            phone.Do("tap تایید و ثبت نام");
            Assert.True(phone.Host.WaitFor("Galridex_LoginPage", TimeSpan.FromSeconds(20)), phone.Host.Screen());
            Assert.True(Settings.MobileIsRegistered);
            // Registration stores the device's hash in the bank's customer record.
            Assert.Contains(Settings.HashDeviceID, phone.Bank.CustomerOf(3108).Devices);
        }

        [Fact]
        public void RegisterRefusesUnknownNationalCode()
        {
            using var phone = new Phone();
            phone.Do("type MobileNumberEntry 09121234567");
            phone.Do("type NationalCodeEntry 1111111111");
            // An unknown national code is refused and the app stays on the sign-up page.
            Assert.Contains("کد ملی در سامانه بانک ثبت نشده است", phone.Do("tap Btn_Register"));
            Assert.Contains("Galridex_SignUpPage", phone.Screen);
        }

        [Fact]
        public void LoginRefusesEmptyFieldAndWrongPassword()
        {
            using var phone = new Phone();
            phone.Register();
            // An empty password gets its own message before the wrong-password case, and the alert
            // must be closed before retrying.
            phone.Login("");
            Assert.Contains("کلمه عبور را وارد نمایید", phone.Screen);
            phone.Do("tap Btn_َAlertClose");
            phone.Login("Wrong123");
            Assert.Contains("نام کاربری و یا کلمه عبور اشتباه است", phone.Screen);
            // A failed login leaves Settings.IsLogin false.
            Assert.False(Settings.IsLogin);
        }

        [Fact]
        public void DashboardShowsTheCustomersCardsAccountsAndLoans()
        {
            using var phone = new Phone();
            phone.SignIn();
            Assert.Equal(3108, Settings.CustomerCode);
            Assert.True(Settings.IsLogin);
            Assert.Contains("علی رضایی", phone.Screen);
            Assert.Contains("6100-2144-3912-1180", phone.Screen);
            // Amounts on tab 1 are shown with comma grouping and the rial unit.
            Assert.Contains("42,750,000 ریال", phone.Do("pick MainTabView 1"));
            Assert.Contains("180,400,000 ریال", phone.Screen);
            // The loans tab starts on segment #1 of 3. Picking #0 shows loan 5501877 and its
            // details, and no instant loan button.
            Assert.Contains("VamSegmentControl SfSegmentedControl (3 items, selected #1)", phone.Do("pick MainTabView 2"));
            Assert.Contains("5501877", phone.Do("pick VamSegmentControl 0"));
            Assert.Contains("\"5501234\" | \"نام وام گیرنده\"", phone.Screen);
            Assert.Contains("\"2\" | \"از\" | \"1\"", phone.Screen);
            Assert.DoesNotContain("Btn_Instantloan", phone.Screen);
            phone.Do("tap Btn_VirtualCounter");
            // The virtual counter button opens the configured URL in the browser.
            Assert.Contains("browser " + Config.VirtualCounterUrl, phone.Host.Opened);
        }

        [Fact]
        public void BalanceRefreshReadsTheBank()
        {
            using var phone = new Phone();
            phone.SignIn();
            phone.Do("pick MainTabView 1");
            // The balance is changed at the bank without the app knowing, so a shown 200,000,000
            // can only come from a fresh bank read on refresh.
            phone.Bank.Account(100245871).Balance = 200000000;
            Assert.Contains("موجودی حساب به روز رسانی شد", phone.Do("tap Btn_MojodiHesab"));
            Assert.Contains("200,000,000 ریال", phone.Screen);
        }

        [Fact]
        public void WelcomeSmsToggle()
        {
            using var phone = new Phone();
            phone.SignIn();
            phone.Do("pick MainTabView 3");
            phone.Do("tap Btn_WelcomeMessage");
            Assert.Contains("پیامک ورود با موفقیت غیر فعال شد", phone.Do("tap Btn_ConFirmExit"));
            // Turning the welcome SMS off is saved both at the bank and in Settings.
            Assert.False(phone.Bank.CustomerOf(3108).WelcomeSms);
            Assert.False(Settings.ShowWelComeMessage);
        }

        [Fact]
        public void FingerprintLoginAfterTurningItOn()
        {
            using var phone = new Phone();
            // The host's fingerprint is turned on before sign-in, so the app can offer fingerprint
            // login and later use it.
            phone.Do("fingerprint on");
            phone.SignIn();
            phone.Do("pick MainTabView 3");
            phone.Do("tap Btn_ActiveFingerprint");
            Assert.Contains("ورود با اثر انگشت با موفقیت  فعال شد", phone.Do("tap Btn_ConFirmExit"));
            phone.Do("tap Btn_Logout");
            phone.Do("tap Btn_ConFirmExit");
            Assert.True(phone.Host.WaitFor("Galridex_LoginPage", TimeSpan.FromSeconds(20)), phone.Host.Screen());
            phone.Do("tap Btn_FingerPrint");
            Assert.True(phone.Host.WaitFor("Galridex_MainPage", TimeSpan.FromSeconds(20)), phone.Host.Screen());
        }

        [Fact]
        public void LogoutAndSessionTimeoutGoBackToLogin()
        {
            using var phone = new Phone();
            phone.SignIn();
            phone.Do("tap Btn_Logout");
            phone.Do("tap Btn_ConFirmExit");
            Assert.True(phone.Host.WaitFor("Galridex_LoginPage", TimeSpan.FromSeconds(20)), phone.Host.Screen());
            // The shorter timeout is set before the second login, so the new session expires
            // within the 20-second wait and the app returns to the login page.
            Config.SessionTimeOut = 5000;
            phone.Login();
            Assert.Contains("Galridex_MainPage", phone.Screen);
            Assert.True(phone.Host.WaitFor("Galridex_LoginPage", TimeSpan.FromSeconds(20)), phone.Host.Screen());
        }
    }
}
