/*
 * Declares a mapping from a Xamarin.Forms page to a platform view, returned typed as object.
 */
using Xamarin.Forms;

namespace Braveno.Interfaces
{
    public interface INativeViewProvider
    {
        object GetNativeView(Page page);
    }
}
