/*
 * Sets up the Xamarin.Forms application. The constructor loads the XAML, then runs one
 * notification pass, and OnStart starts App Center with analytics and crash reporting. One
 * notification database is shared app-wide through a static property that creates it lazily.
 */
using Braveno.Helper;
using Braveno.Utility;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.IO;
using Xamarin.Forms;

namespace Braveno
{
    public partial class App : Application
    {
        #region Initialize
        private static NotificationDatabase database;
        public static NotificationDatabase Database
        {
            get
            {
                // The database is created on first access, so the file path in local application
                // data is only resolved when something first asks for it.
                if (database == null)
                {
                    database = new NotificationDatabase(
                      Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "BravenoTV.db3"));
                }
                return database;
            }
        }
        public App()
        {
            InitializeComponent();
            // Runs synchronously in the constructor, after the XAML has loaded, once for each App
            // instance.
            NotificationProcess notificationProcess = new NotificationProcess();
            notificationProcess.ProcessNotification();
        }
        #endregion

        protected override void OnStart()
        {
            // Handle when your app starts
            AppCenter.Start("YOUR_APPCENTER_APP_SECRET", typeof(Analytics), typeof(Crashes));
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
