/*
 * Registers a renderer for CustomEntry that keeps the stock Entry behavior. It replaces the native
 * EditText background with a transparent drawable, which removes the default underline.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Braveno.Droid.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Braveno.Controls.CustomEntry), typeof(Braveno.Droid.CustomRenderer.CustomEntryRenderer))]

namespace Braveno.Droid.CustomRenderer
{
    public class CustomEntryRenderer : EntryRenderer
    {
        public CustomEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // Control is null until the native view exists, so the background is set only once it
            // does.
            if (Control != null)
            {
                Control.Background = new ColorDrawable(global::Android.Graphics.Color.Transparent);
            }
        }
    }
}
