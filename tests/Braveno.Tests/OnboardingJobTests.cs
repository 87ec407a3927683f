/*
 * Walks a user through sign-up, sign-in, the saved-login start and the policy pages by typing
 * console commands through Phone. Each test then checks the result on the printed screen, in the
 * server's state read through ServerFixture.Store, and in the preferences the app saved. The
 * helpers at the top convert a phone number between the dashed form a user types and the "+1"
 * digits form the server stores. They also find the number of a screen line so a test can tap it,
 * and fill the four code boxes. Most tests begin with Phone.Start, which clears the saved login,
 * so they start signed out. Codes come from Phone.Sms, which reads the last code the server stored
 * for a number.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Braveno.Helper;
using Braveno.Models;
using Braveno.Utility;
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Braveno.Tests
{
    /// <summary>Sign-up, sign-in, the saved login and the policy pages, from the launcher's start against the server stand-in.</summary>
    public class OnboardingJobTests
    {
        /// <summary>
        /// Shared by every test in this class and bumped atomically by NewNumber, so each call
        /// yields a number not used before in this run. The first call gives 3010001, printed as
        /// 555-301-0001. Some tests also read it afterwards to build a unique screen name.
        /// </summary>
        static int nextPhone = 3010000;

        /// <summary>A phone number nobody has used yet, as a user types it.</summary>
        static string NewNumber() => "555-" + System.Threading.Interlocked.Increment(ref nextPhone).ToString("D7").Insert(3, "-");

        /// <summary>
        /// Keeps only the digits and prefixes +1, so 555-301-0001 becomes +15553010001, the form
        /// Phone.Sms and the server's users are matched on.
        /// </summary>
        static string Full(string typed) => "+1" + new string(typed.Where(char.IsDigit).ToArray());

        /// <summary>
        /// Reverses Full for a +1 number with ten digits after it: +15553010001 gives back
        /// 555-301-0001. A shorter string makes Substring throw.
        /// </summary>
        static string Typed(string full) => full.Substring(2, 3) + "-" + full.Substring(5, 3) + "-" + full.Substring(8);

        /// <summary>The number of the screen line that shows this text.</summary>
        static int Line(string screen, string text) =>
            screen.Split('\n').Select(l => l.Trim().Split(". ", 2)).Where(p => p.Length == 2 && p[1] == text).Select(p => int.Parse(p[0])).First();

        /// <summary>Types a code into the four digits of the verification step, leaving out the digit at skip.</summary>
        static string TypeCode(string code, int skip = -1)
        {
            // Reads the current screen to find the code boxes, rather than assuming their line
            // numbers.
            var screen = ConsoleScreen.Render();
            // A screen line looks like "12. [entry] : ...". Splitting at the first ". " gives the
            // number a type command addresses. Only lines whose rest starts with "[entry] : " are
            // kept, and the first four are used as the digit boxes in order.
            var digits = screen.Split('\n').Select(l => l.Trim().Split(". ", 2)).Where(p => p.Length == 2 && p[1].StartsWith("[entry] : ")).Select(p => p[0]).ToList();
            // Types one digit per box. With skip = 2 the third box stays empty, which gives an
            // incomplete code. The screen returned is the one printed after the last digit typed.
            for (int i = 0; i < 4; i++)
                if (i != skip)
                    screen = Phone.Do($"type {digits[i]} {code[i]}");
            return screen;
        }

        /// <summary>
        /// Produces a four-digit code that always differs from the real one: 0420 becomes 0421, and
        /// 9999 wraps to 0000.
        /// </summary>
        static string Wrong(string code) => ((int.Parse(code) + 1) % 10000).ToString("D4");

        /// <summary>Welcome → sign-up with a new number → the code the server texted → SetupProfilePage.</summary>
        static string ToSetupProfile(string typed)
        {
            // Starts signed out and taps WelcomeButton, then types the number and taps Next. It
            // enters the code the server stored for the +1 form, and the final Next is expected to
            // land on SetupProfilePage.
            Phone.Start();
            Phone.Do("tap WelcomeButton");
            Phone.Do("type \"Phone number\" " + typed);
            Phone.Do("tap Next");
            // Phone.Sms matches users by all the digits, so it needs the +1 form; the typed form
            // lacks the country digit.
            TypeCode(Phone.Sms(Full(typed)));
            return Phone.Do("tap Next");
        }

        /// <summary>
        /// Opens the login page from a signed-out start, types the number and taps Unchecked.png.
        /// The returned screen shows whether the Sign in button is enabled.
        /// </summary>
        static string SignInScreen(string typed)
        {
            Phone.Start();
            Phone.Do("tap \"Sign in\"");
            Phone.Do("type \"Phone number\" " + typed);
            return Phone.Do("tap Unchecked.png");
        }

        [Fact]
        public void ANewUserSignsUpAndOpensOnShowsPageWithTheirDetailsOnTheServer()
        {
            // These static collections outlive an app start, since Restart doesn't reset them.
            // Starting them empty keeps earlier picks out of the watch list this test checks at
            // the end.
            CommonUtils.SearchedData = new ObservableCollection<SearchData>();
            CommonUtils.TempWtchingListData = new ObservableCollection<SearchData>();
            Phone.Start();
            Phone.Do("tap WelcomeButton");
            // Opens the country-code picker, finds the Canada line on the picker's screen and taps
            // its number. The screen after that tap must show the Canada entry.
            Assert.Contains("[tap] +1 | Canada (CA)", Phone.Do("tap " + Line(Phone.Do("tap \"+1 | United States (US)\""), "[tap] +1 | Canada (CA)")));
            string typed = NewNumber();
            Phone.Do("type \"Phone number\" " + typed);
            Phone.Do("tap Next");
            TypeCode(Phone.Sms(Full(typed)));
            Assert.Contains("== SetupProfilePage ==", Phone.Do("tap Next"));
            // nextPhone now holds the value NewNumber just used, so the name is unique in this
            // run, for example Dana3010001.
            string name = "Dana" + nextPhone;
            Phone.Do($"type \"Screen name\" {name}");
            Phone.Do("type Email dana@example.com");
            // The date is picked as 1990-05-21, and the server is expected to keep it as
            // 1990/05/21, as checked below.
            Phone.Do("pick date 1990-05-21");
            Phone.Do("tap Female");
            // Tapping State prints the list. Line then finds the Oregon item's number so the next
            // tap selects it.
            Phone.Do("tap " + Line(Phone.Do("tap State"), "[item] Oregon"));
            Phone.Do("tap " + Line(Phone.Do("tap \"United States (US)\""), "[tap] Canada (CA)"));
            Assert.Contains("== WatchingInterestPage ==", Phone.Do("tap Next"));
            Phone.Do("tap \"Harbor Lights\"");
            Phone.Do("type \"Search TV shows\" Paper");
            // A short pause lets the search for Paper produce its results before the result is
            // tapped.
            System.Threading.Thread.Sleep(50);
            Phone.Do("tap \"Paper Crowns\"");
            Assert.Contains("== ShowsPage ==", Phone.Do("tap AllDoneButtons"));

            // Single fails the test if the sign-up left zero users, or several, with this number.
            var user = ServerFixture.Store.Users.Single(u => u.PhoneNumber == Full(typed));
            Assert.True(user.IsActive);
            Assert.Equal((name, "dana@example.com", "1990/05/21", "Female", "Oregon", "Canada (CA)"), (user.UserName, user.Email, user.BirthDate, user.Gender, user.Location, user.Country));
            // Each ShowId is resolved to its show name through the store. The names are sorted so
            // the check doesn't depend on the order of the upload.
            var shows = ServerFixture.Store.WatchList.Where(w => w.UserId == user.Id).Select(w => ServerFixture.Store.FindShow(w.ShowId).Name).OrderBy(n => n);
            Assert.Equal(new[] { "Harbor Lights", "Paper Crowns" }, shows);
            // The preferences the app saved must carry the server's token and id for this user,
            // plus the name and the +1 number.
            Assert.Equal((user.Token, user.Id.ToString(), name, Full(typed)),
                (CommonUtils.GetPrefrences(AppResource.TokenText), CommonUtils.GetPrefrences(AppResource.UserIDText), CommonUtils.GetPrefrences(AppResource.UserNameText), CommonUtils.GetPrefrences(AppResource.PhoneNumberText)));
        }

        [Fact]
        public void ARegisteredUserSignsInWithTheTextedCodeAndKeepsTheirDetails()
        {
            // The server is started first so SERVER_URL is set before Phone.NewUser calls the
            // services directly. NewUser signs up and logs in once, so the number is already
            // registered when the app sees it.
            ServerFixture.Start();
            var (user, _) = Phone.NewUser("lee").GetAwaiter().GetResult();
            // An enabled button prints as "[button] Sign in". After a registered number is typed
            // and Unchecked.png tapped, it must no longer show as disabled.
            Assert.Contains("[button] Sign in", SignInScreen(Typed(user.PhoneNumber)));
            Assert.Contains("Enter the verification code", Phone.Do("tap \"Sign in\""));
            TypeCode(Phone.Sms(user.PhoneNumber));
            // On the sign-in flow the code step's button is Submit, where sign-up uses Next.
            Assert.Contains("== ShowsPage ==", Phone.Do("tap Submit"));
            Assert.Equal((user.UserId, user.UserName, user.PhoneNumber), (CommonUtils.UserDetails.UserId, CommonUtils.UserDetails.UserName, CommonUtils.UserDetails.PhoneNumber));
            var saved = ServerFixture.Store.FindUser(user.UserId);
            // The expected token comes from the server's stored user after the app's own login,
            // not from the token NewUser returned. The logged-in flag is saved as the text "true".
            Assert.Equal((saved.Token, user.UserId.ToString(), user.UserName, user.PhoneNumber, "true"),
                (CommonUtils.GetPrefrences(AppResource.TokenText), CommonUtils.GetPrefrences(AppResource.UserIDText), CommonUtils.GetPrefrences(AppResource.UserNameText), CommonUtils.GetPrefrences(AppResource.PhoneNumberText), CommonUtils.GetPrefrences(AppResource.UserAlreadyLoggedInText)));
        }

        [Fact]
        public void WithASavedLoginTheAppStartsOnShowsPageWithTheUserRestored()
        {
            // SignedIn saves the login preferences and restarts without clearing them, so the
            // start must go straight to ShowsPage.
            var user = Phone.SignedIn("sam");
            Assert.Equal("ShowsPage", Phone.Page.GetType().Name);
            // UserDetails is restored from the saved login on that start; the number comes back in
            // MobileNo.
            Assert.Equal((user.UserId, user.PhoneNumber, user.UserName), (CommonUtils.UserDetails.UserId, CommonUtils.UserDetails.MobileNo, CommonUtils.UserDetails.UserName));
        }

        [Theory]
        [InlineData("WelcomeButton", "Privacy policy", "PDFPrivacy", "https://admin.docs-host.example/document/PrivacyPolicy.pdf", "SignUpPage")]
        [InlineData("WelcomeButton", "Terms of service", "PDFWebView", "https://admin.docs-host.example/document/TermsConditions.pdf", "SignUpPage")]
        [InlineData("Sign in", "Privacy policy", "PDFPrivacy", "https://admin.docs-host.example/document/PrivacyPolicy.pdf", "LoginPage")]
        [InlineData("Sign in", "Terms of service", "PDFWebView", "https://admin.docs-host.example/document/TermsConditions.pdf", "LoginPage")]
        public void APolicyPageShowsItsAddressAndGoesBack(string start, string link, string page, string address, string from)
        {
            // Each row opens one policy link from the welcome or login page. It expects that
            // link's page and a web view showing the document address, and BackButton must return
            // to the page it came from.
            Phone.Start();
            Phone.Do($"tap \"{start}\"");
            var screen = Phone.Do($"tap \"{link}\"");
            Assert.Contains($"== {page} ==", screen);
            Assert.Contains("[web] ", screen);
            Assert.Contains("url=" + address, screen);
            Assert.Contains($"== {from} ==", Phone.Do("tap BackButton"));
        }

        [Theory]
        [InlineData("WelcomeButton", true, "Phone number already registered. Please sign in.", "[button, disabled] Next")]
        [InlineData("Sign in", false, "Phone number not registered. Please sign up to proceed.", "[button, disabled] Sign in")]
        public void ThePhoneCheckRefusesANumberForTheWrongPage(string start, bool registered, string error, string button)
        {
            // The server must be running before NewUser's direct service calls. Phone.Start below
            // would also start it, but only after the number is needed.
            ServerFixture.Start();
            // A registered number comes from a user created through the services, shown in typed
            // form. An unregistered one is simply a fresh number.
            string typed = registered ? Typed(Phone.NewUser("reg").GetAwaiter().GetResult().User.PhoneNumber) : NewNumber();
            Phone.Start();
            Phone.Do($"tap \"{start}\"");
            var screen = Phone.Do("type \"Phone number\" " + typed);
            // On sign-up the error shows as soon as the number is typed. On sign-in it is checked
            // only after Unchecked.png is tapped.
            if (!registered)
                screen = Phone.Do("tap Unchecked.png");
            Assert.Contains(error, screen);
            Assert.Contains(button, screen);
        }

        [Fact]
        public void SigningInWithAnUnregisteredNumberShowsTheAlertAndStays()
        {
            // Ten characters: the page leaves the number unchecked, so only the login itself can refuse it.
            SignInScreen(NewNumber().Replace("-", ""));
            // With an unregistered number, Sign in raises the alert. After ok dismisses it, the
            // app must stay on the login page and never reach the code step.
            var screen = Phone.Do("tap \"Sign in\"");
            Assert.Contains("Please enter a valid number or sign up if you don't have an account", screen);
            Assert.Contains("== LoginPage ==", Phone.Do("ok"));
            Assert.DoesNotContain("Enter the verification code", ConsoleScreen.Render());
        }

        [Theory]
        [InlineData(true, "[button, disabled] Next", false)]
        [InlineData(false, "[button, disabled] Submit", false)]
        [InlineData(true, "[button, disabled] Next", true)]
        [InlineData(false, "[button, disabled] Submit", true)]
        public void AWrongCodeShowsTheInvalidCodeStateAndDoesNotGoOn(bool signUp, string button, bool oneBoxEmpty)
        {
            // Both branches leave phone in the +1 form the server stores and stop at the code
            // step.
            string phone;
            if (signUp)
            {
                string typed = NewNumber();
                Phone.Start();
                Phone.Do("tap WelcomeButton");
                Phone.Do("type \"Phone number\" " + typed);
                Phone.Do("tap Next");
                phone = Full(typed);
            }
            else
            {
                // Sign-in needs a registered user, made through the services before the app
                // starts.
                ServerFixture.Start();
                phone = Phone.NewUser("wrong").GetAwaiter().GetResult().User.PhoneNumber;
                SignInScreen(Typed(phone));
                Phone.Do("tap \"Sign in\"");
            }
            // Either the right code with the third box left empty, or all four boxes filled with
            // Wrong's off-by-one code. Both must produce the invalid state.
            var screen = oneBoxEmpty ? TypeCode(Phone.Sms(phone), skip: 2) : TypeCode(Wrong(Phone.Sms(phone)));
            Assert.Contains("Invalid code", screen);
            Assert.Contains(button, screen);
            // Split("] ")[1] keeps the label after the markup, so "[button, disabled] Next" gives
            // "Next". Tapping the disabled button must leave the page where it was.
            Assert.Contains(signUp ? "== SignUpPage ==" : "== LoginPage ==", Phone.Do("tap " + button.Split("] ")[1]));
            // Read with string.Empty as the default, the flag must come back empty, meaning no
            // signed-in state was saved.
            Assert.Equal(string.Empty, CommonUtils.GetPrefrences(AppResource.UserAlreadyLoggedInText, string.Empty));
        }

        [Fact]
        public void ResendingTheSignInCodeGivesANewCodeThatSignsIn()
        {
            ServerFixture.Start();
            var (user, _) = Phone.NewUser("again").GetAwaiter().GetResult();
            SignInScreen(Typed(user.PhoneNumber));
            Phone.Do("tap \"Sign in\"");
            // The first code is read before any resend, so it can be compared with the one the
            // resend stores.
            string first = Phone.Sms(user.PhoneNumber);
            // The login page's view model, so ResendCode can be awaited directly on the main
            // thread.
            var vm = (LoginViewModel)Phone.Page.BindingContext;
            string second;
            do
            {
                // The command's own method, awaited: a second resend in flight would text a third code.
                Forms.RunOnMainThread(() => vm.ResendCode()).GetAwaiter().GetResult();
                // Phone.Sms always returns the latest code stored for the number.
                second = Phone.Sms(user.PhoneNumber);
            }
            while (second == first); // the server may draw the same four digits again
            // The first code is now stale and must be refused.
            Assert.Contains("Invalid code", TypeCode(first));
            // The user clears the boxes before typing the new code, last box first, as backspace does:
            // a last digit typed over the same digit would change nothing.
            Forms.RunOnMainThread(() => { foreach (var box in new[] { 4, 3, 2, 1 }) Phone.Page.FindByName<Entry>("otpDigit" + box).Text = ""; });
            // With every box empty, each digit of the new code is a real change.
            TypeCode(second);
            Assert.Contains("== ShowsPage ==", Phone.Do("tap Submit"));
            // The resent code completes sign-in, and the saved id, name and number match the user.
            Assert.Equal((user.UserId.ToString(), user.UserName, user.PhoneNumber),
                (CommonUtils.GetPrefrences(AppResource.UserIDText), CommonUtils.GetPrefrences(AppResource.UserNameText), CommonUtils.GetPrefrences(AppResource.PhoneNumberText)));
        }

        [Theory]
        [InlineData("name", "This screen name is already taken.")]
        [InlineData("email", "Please enter a valid email")]
        public void SetupProfileRefusesATakenNameOrAMalformedEmail(string field, string error)
        {
            ServerFixture.Start();
            // This user supplies a screen name that is already registered; the new number is then
            // taken up to SetupProfilePage.
            var (other, _) = Phone.NewUser("taken").GetAwaiter().GetResult();
            ToSetupProfile(NewNumber());
            // Only the field under test is bad. The name case reuses the other user's screen name
            // with a well-formed email, and the email case uses a fresh name with a malformed
            // email.
            Phone.Do("type \"Screen name\" " + (field == "name" ? other.UserName : "Fresh" + nextPhone));
            Phone.Do("type Email " + (field == "email" ? "dana@@example" : "dana@example.com"));
            Phone.Do("pick date 1990-05-21");
            Phone.Do("tap Male");
            Phone.Do("tap " + Line(Phone.Do("tap State"), "[item] Utah"));
            // Next must refuse the form, keep SetupProfilePage open and show that field's error.
            var screen = Phone.Do("tap Next");
            Assert.Contains("== SetupProfilePage ==", screen);
            Assert.Contains(error, screen);
        }
    }
}
