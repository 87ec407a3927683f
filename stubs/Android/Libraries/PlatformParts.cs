// Stands in for the Android parts of Xamarin.FFImageLoading.Forms (CachedImageRenderer.Init), Microcharts (Microcharts.Droid, imported and nothing used) and Xamarin.Essentials (Platform.Init, Platform.OnRequestPermissionsResult).
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}

namespace Microcharts.Droid
{
    static class NamespaceMarker
    {
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
