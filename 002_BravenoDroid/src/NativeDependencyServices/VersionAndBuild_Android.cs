/*
 * Reports the app's version name and version code from the Android package info. The package info
 * is read once in the constructor, so both getters return values cached for the object's lifetime.
 */
using Android.Content;
using Android.Content.PM;
using Braveno.Droid.NativeDependencyServices;
using Braveno.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Braveno.Droid.NativeDependencyServices.VersionAndBuild_Android))]

namespace Braveno.Droid.NativeDependencyServices
{
    public class VersionAndBuild_Android : IAppVersionAndBuild
    {
        PackageInfo _appInfo;

        public VersionAndBuild_Android()
        {
            Context context = Android.App.Application.Context;
            _appInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
        }

        public string GetVersionNumber()
        {
            return _appInfo.VersionName;
        }

        [System.Obsolete]
        public string GetBuildNumber()
        {
            // VersionCode is the int form of the version code, obsolete since API 28 in favor of
            // LongVersionCode.
            return _appInfo.VersionCode.ToString();
        }
    }
}
