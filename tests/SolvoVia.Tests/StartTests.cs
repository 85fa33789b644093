/*
 * Starts a Phone and checks which page its host reaches within twenty seconds: sign-up by default,
 * or login when the constructor callback sets MobileIsRegistered.
 */
using Xunit;

namespace SolvoVia.Tests
{
    public class StartTests
    {
        [Fact]
        public void UnregisteredPhoneLandsOnSignUp()
        {
            using var phone = new Phone();
            // The screen text is the failure message, so a timeout shows which page appeared
            // instead.
            Assert.True(phone.Host.WaitFor("Galridex_SignUpPage", System.TimeSpan.FromSeconds(20)), phone.Host.Screen());
            Assert.Contains("MobileNumberEntry", phone.Host.Screen());
        }

        [Fact]
        public void RegisteredPhoneLandsOnLogin()
        {
            using var phone = new Phone(() => SolvoVia.Helper.Settings.MobileIsRegistered = true);
            Assert.True(phone.Host.WaitFor("Galridex_LoginPage", System.TimeSpan.FromSeconds(20)), phone.Host.Screen());
        }
    }
}
