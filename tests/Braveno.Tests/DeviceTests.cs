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

        [Fact]
        public void WithASavedLoginTheAppOpensOnShowsPage()
        {
            Phone.SignedIn("sam");
            Assert.Equal("ShowsPage", Phone.Page.GetType().Name);
        }
    }
}
