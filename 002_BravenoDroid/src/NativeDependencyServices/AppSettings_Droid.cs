/*
 * Opens this app's page in the Android system settings. The intent targets the package URI. It
 * needs NewTask because it is started from the application context. The returned task completes
 * immediately, not when the user leaves the settings screen.
 */
using Braveno.Droid.NativeDependencyServices;
using Braveno.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Braveno.Droid.NativeDependencyServices.AppSettings_Droid))]

namespace Braveno.Droid.NativeDependencyServices
{
    using System.Threading.Tasks;
    using Android.Content;
    using Android.Net;

    public class AppSettings_Droid : IAppSettings
    {
        public Task OpenAppSettingsAsync()
        {
            var intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
            intent.SetData(Uri.Parse("package:" + Android.App.Application.Context.PackageName));
            intent.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
            return Task.CompletedTask;
        }
    }
}
