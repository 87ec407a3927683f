/*
 * Shows the welcome screen and, on iOS, ties analytics logging to the app tracking permission.
 * After appearing, the page reads the tracking status and asks for permission when it is not
 * granted. It then passes the result to HandleTracking, and the back button toggles two frame
 * flags on vm.
 */
using Braveno.Helper;
using Braveno.Interfaces;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Braveno.ViewModel;
using System.Threading.Tasks;

namespace Braveno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomePage : ContentPage
    {
        public WelcomePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When the welcome-in frame is showing, the main frame is restored and true consumes the
        /// press so the page stays; otherwise false leaves default back handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (vm.IsWelcomeInFrameVisible)
            {
                vm.IsMainFrameVisible = true;
                vm.IsWelcomeInFrameVisible = false;
                return true;
            }
            else
            {
                return false;
            }
        }


        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await Task.Delay(1000);
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                var trackingService = DependencyService.Get<IAppTrackingTransparencyService>();

                var status = await trackingService.CheckStatusAsync();

                // The request hands the user's answer to HandleTracking through the callback; an
                // already granted status goes straight to it.
                if (status != PermissionStatus.Granted)
                {
                    await trackingService.RequestAsync(s => HandleTracking(s));
                }
                else
                {
                    HandleTracking(status);
                }
            }
        }

        /// <summary>
        /// Only Granted logs the three events; any other status logs nothing.
        /// </summary>
        private void HandleTracking(PermissionStatus status)
        {
            if (status == PermissionStatus.Granted)
            {
                DependencyService.Get<IFirebaseAnalyticsService>().LogEvent("first_open");
                DependencyService.Get<IFirebaseAnalyticsService>().LogEvent("session_start");
                DependencyService.Get<IFirebaseAnalyticsService>().LogEvent("screen_view");
            }
        }
    }
}
