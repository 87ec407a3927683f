/*
 * Holds launcher-badge helpers. On API 21 or newer, SetBadge builds a launcher intent and a
 * component name for the application context's class, then queries the package manager for
 * activities that match the intent. GetBadgeIcon draws a count in white onto a round red bitmap
 * and wraps it as a drawable.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace Braveno.Droid.NativeDependencyServices
{
    public class BadgeService
    {
        public static void SetBadge(int count)
        {
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                var launcherIntent = new Intent(Intent.ActionMain);
                launcherIntent.AddCategory(Intent.CategoryLauncher);
                var ComponentName = new ComponentName(Android.App.Application.Context, Android.App.Application.Context.Class);
                var pm = Android.App.Application.Context.PackageManager;
                var receivers = pm.QueryIntentActivities(launcherIntent, 0);
            }
        }
        private static Android.Graphics.Drawables.Drawable GetBadgeIcon(int count)
        {
            // The bitmap is 96 by 96 ARGB, and the circle at 48,48 with radius 48 fills it edge to
            // edge.
            var bitmap = Bitmap.CreateBitmap(96, 96, Bitmap.Config.Argb8888);
            var canvas = new Android.Graphics.Canvas(bitmap);
            var paint = new Android.Graphics.Paint();
            paint.Color = Android.Graphics.Color.Red;
            canvas.DrawCircle(48, 48, 48, paint);
            var textPaint = new Android.Graphics.Paint();
            textPaint.Color = Android.Graphics.Color.White;
            textPaint.TextSize = 36;
            var textBounds = new Android.Graphics.Rect();
            textPaint.GetTextBounds(count.ToString(), 0, count.ToString().Length, textBounds);
            // Subtracting the centre of the text bounds from 48 places the visual centre of the
            // text at the centre of the bitmap. The bounds lie above the baseline, so ExactCenterY
            // is negative and the baseline lands below 48.
            canvas.DrawText(count.ToString(), 48 - textBounds.ExactCenterX(), 48 - textBounds.ExactCenterY(), textPaint);
            return new Android.Graphics.Drawables.BitmapDrawable(Android.App.Application.Context.Resources, bitmap);
        }
    }
}
