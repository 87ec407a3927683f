/*
 * Checks that a fresh start shows the welcome page and that tapping Sign in opens the login page.
 */
using Xunit;

namespace Braveno.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void ANewUserSeesWelcomePageAndSignInOpensLoginPage()
        {
            Assert.Contains("== WelcomePage ==", Phone.Start());
            Assert.Contains("== LoginPage ==", Phone.Do("tap Sign in"));
        }
    }
}
