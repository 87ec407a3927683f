/*
 * Captures the current MainActivity window as PNG bytes. It returns null when Forms.Context is not
 * a MainActivity. Otherwise it reads the drawing cache of the decor view and compresses it into a
 * memory stream.
 */
using System.Threading.Tasks;
using Android.Graphics;
using Android.Views;
using Braveno.Droid.NativeDependencyServices;
using Braveno.Interfaces;
using System.IO;
using Xamarin.Forms;


[assembly: Xamarin.Forms.Dependency(typeof(Braveno.Droid.NativeDependencyServices.BlurEffect))]

namespace Braveno.Droid.NativeDependencyServices
{
    public class BlurEffect : IBlurEffect
    {
        public async Task<byte[]> CaptureScreen()
        {
            if (!(Forms.Context is MainActivity activity)) return null;

            Android.Views.View rootView = activity.Window.DecorView;
            rootView.DrawingCacheEnabled = true;
            Bitmap screenshot = rootView.GetDrawingCache(true);

            byte[] bytes;
            using (MemoryStream stream = new MemoryStream())
            {
                // PNG is lossless, so the quality argument of 0 is ignored and the image keeps
                // full quality.
                screenshot.Compress(Bitmap.CompressFormat.Png, 0, stream);
                bytes = stream.ToArray();
            }

            return bytes;
        }
    }
}
