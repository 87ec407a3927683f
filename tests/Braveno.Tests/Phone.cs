using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.Helper;
using Braveno.Services;
using Braveno.Services.ServicesChat;
using Braveno.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Braveno.Tests
{
    /// <summary>
    /// The phone as the tests use it: the server stand-in, then the app started by the launcher, driven through the console screen.
    /// </summary>
    public static class Phone
    {
        [ModuleInitializer]
        internal static void KeepDataApart()
        {
            // Preferences, the notification database and the device's files go to a folder of this test run.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "braveno-tests-" + Environment.ProcessId));
        }

        /// <summary>Starts the app as the launcher does (SplashActivity, then MainActivity) against the server stand-in, signed out.</summary>
        public static string Start()
        {
            ServerFixture.Start();
            foreach (var key in new[] { AppResource.TokenText, AppResource.UserIDText, AppResource.UserNameText, AppResource.PhoneNumberText, AppResource.UserAlreadyLoggedInText })
                CommonUtils.RemovePrefrences(key);
            return Restart();
        }

        /// <summary>Starts the app again without clearing the saved login, as a user who quit and came back.</summary>
        public static string Restart()
        {
            // On the phone a new start is a new process: the app's in-memory flags start over.
            CommonUtils.IsNotificationClick = false;
            CommonUtils.IsNotificationClickFromNotificationPage = false;
            CommonUtils.IsCommentPage = false;
            CommonUtils.NotificationTypeId = 0;
            CommonUtils.IsUserOnChatScreen = false;
            CommonUtils.IsUserOnCommentScreen = false;
            var hub = ServiceChat.Instance.hubConnection;
            ServiceChat.Instance.hubConnection = null;
            hub?.DisposeAsync().AsTask().Wait();
            Launcher.Program.Start();
            return ConsoleScreen.Render();
        }

        static int nextPhone = 5550100;

        /// <summary>A user who exists on the server: signed up, then logged in once (the login's token is kept).</summary>
        public static async Task<(UserData User, string Token)> NewUser(string name)
        {
            string phone = "+1" + Interlocked.Increment(ref nextPhone).ToString("D7") + "000";
            string userName = name + nextPhone;
            var signUp = await SharedServices.ServiceUtil.UserSignUp(new SignupRequest { PhoneNumber = phone, UserName = userName, BirthDate = "1990-05-21", Country = "United States (US)", IsActive = true });
            if (signUp.CommonResponseModel.StatusCode != 200)
                throw new InvalidOperationException("sign-up refused: " + signUp.CommonResponseModel.Message);
            var login = await SharedServices.ServiceUtil.UserLogin(new UserLoginRequest { MobileNo = phone, DevicePlatform = "Android" });
            return (new UserData { UserId = login.UserLoginData.Id, UserName = login.UserLoginData.UserName, MobileNo = phone, PhoneNumber = phone }, login.Token);
        }

        /// <summary>Starts the app for a new user whose login is saved as LoginViewModel saves it (the saved-login start).</summary>
        public static UserData SignedIn(string name)
        {
            ServerFixture.Start();
            var (user, token) = NewUser(name).GetAwaiter().GetResult();
            CommonUtils.SavePrefrences(AppResource.TokenText, token);
            CommonUtils.SavePrefrences(AppResource.UserAlreadyLoggedInText, AppResource.trueText);
            CommonUtils.SavePrefrences(AppResource.UserIDText, user.UserId.ToString());
            CommonUtils.SavePrefrences(AppResource.PhoneNumberText, user.PhoneNumber);
            CommonUtils.SavePrefrences(AppResource.UserNameText, user.UserName);
            Restart();
            return user;
        }

        /// <summary>One command typed on the screen; returns the screen printed after the app has settled.</summary>
        public static string Do(string command) => ConsoleScreen.Execute(command);

        public static Page Page => ConsoleScreen.CurrentPage;

        /// <summary>The one-time code the server last texted to a phone number (the SMS it prints), from the server's state.</summary>
        public static string Sms(string phone)
        {
            string digits = new string(phone.Where(char.IsDigit).ToArray());
            return ServerFixture.Store.Users.Last(u => new string((u.PhoneNumber ?? "").Where(char.IsDigit).ToArray()) == digits).Otp;
        }
    }
}
