/*
 * Looks up the renderer that Xamarin.Forms attached to a page and returns that renderer's native
 * Android view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
namespace Braveno.Droid.NativeDependencyServices
{
    public static class NativeViewHelper
    {
        public static object GetNativeView(Page page)
        {
            var renderer = Platform.GetRenderer(page);
            return renderer.View;
        }
    }
}
