/*
 * Registers a renderer for every Xamarin.Forms ViewCell that builds the native cell view the same
 * way the base ViewCellRenderer does and adds nothing of its own.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Braveno.Droid.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.ViewCell), typeof(Braveno.Droid.CustomRenderer.CustomCollectionViewCellRenderer))]

namespace Braveno.Droid.CustomRenderer
{
    public class CustomCollectionViewCellRenderer : ViewCellRenderer
    {
        protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            // Let renderer do the normal cell rendering
            var cellCore = base.GetCellCore(item, convertView, parent, context);

            // The base view is returned unchanged, so convertView reuse and layout follow the
            // stock renderer.
            return cellCore;

        }
    }
}
