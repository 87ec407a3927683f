/*
 * Gives a frame fixed corners: 20 pixels at top-right and bottom-right, and square on the left.
 * The same radii are reapplied when an element is attached and whenever a property named
 * CornerRadius or "CustomFrameWithStaticRadius" changes, so the element's own CornerRadius value
 * is never read. Changes take effect only when the native background is a GradientDrawable.
 * Failures are logged.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Braveno.AppLog;
using Braveno.Controls;
using Braveno.Droid.CustomRenderer;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Braveno.Controls.CustomFrameWithStaticRadius), typeof(Braveno.Droid.CustomRenderer.CustomFrameWithStaticRadiusRenderer))]

namespace Braveno.Droid.CustomRenderer
{
    public class CustomFrameWithStaticRadiusRenderer : Xamarin.Forms.Platform.Android.AppCompat.FrameRenderer
    {
        public CustomFrameWithStaticRadiusRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);
            try
            {
                if (e != null && e.NewElement != null && Control != null)
                {
                    UpdateCornerRadius();
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("OnElementChanged", ex);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Here the base call sits inside the try, so exceptions from the base property
                // handling are logged as well instead of propagating.
                base.OnElementPropertyChanged(sender, e);
                if (e != null)
                {
                    // nameof(CustomFrame.CornerRadius) yields "CornerRadius", so a CornerRadius
                    // change on this element also matches.
                    if (e.PropertyName == nameof(CustomFrame.CornerRadius) || e.PropertyName == "CustomFrameWithStaticRadius")
                    {
                        UpdateCornerRadius();
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("OnElementPropertyChanged", ex);
            }
        }

        void UpdateCornerRadius()
        {
            try
            {
                var gd = Control.Background as GradientDrawable;
                if (gd != null)
                {
                    // These values go straight into SetCornerRadii as pixels, without density
                    // scaling, so the rounding looks smaller on denser screens.
                    float scale = 20;
                    float TopLeftValue = 0;
                    float TopRightValue = scale * 1;
                    float BottomLeft = 0;
                    float BottomRight = scale * 1;
                    // Each corner appears as an x,y pair in top-left, top-right, bottom-right,
                    // bottom-left order, which gives 0,0,20,20,20,20,0,0.
                    float[] radii = new float[] { TopLeftValue, TopLeftValue, TopRightValue, TopRightValue, BottomRight, BottomRight, BottomLeft, BottomLeft };
                    gd.SetCornerRadii(radii);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("UpdateCornerRadius", ex);
            }
        }
    }
}
