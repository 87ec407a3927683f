using System;
using System.IO;
using System.Runtime.CompilerServices;
using Braveno.Helper;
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
            Launcher.Program.Start();
            return ConsoleScreen.Render();
        }

        /// <summary>One command typed on the screen; returns the screen printed after the app has settled.</summary>
        public static string Do(string command) => ConsoleScreen.Execute(command);

        public static Page Page => ConsoleScreen.CurrentPage;
    }
}
