/*
 * Implements INativeViewProvider by delegating to NativeViewHelper, returning the Android view
 * that renders the given Forms page.
 */
using Braveno.Droid.NativeDependencyServices;
using Braveno.Interfaces;

namespace Braveno.Droid.NativeDependencyServices
{
    using Xamarin.Forms;
    
    public class NativeViewProviderAndroid : INativeViewProvider
    {
        public object GetNativeView(Page page)
        {
            return NativeViewHelper.GetNativeView(page);
        }
    }
}
