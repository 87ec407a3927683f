/*
 * Applies per-corner radii from a CustomFrame to the background drawable of the Android frame.
 * UpdateCornerRadius runs when a new element is attached and whenever CornerRadius or a property
 * named "CustomFrame" changes, each time after the base renderer has done its own work. It acts
 * only when the control background is a GradientDrawable. Every failure inside the try blocks is
 * logged through LogManager instead of being thrown.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Braveno.Controls;
using Braveno.Droid.CustomRenderer;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Braveno.AppLog;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Braveno.Controls.CustomFrame), typeof(Braveno.Droid.CustomRenderer.CustomFrameRenderer))]

namespace Braveno.Droid.CustomRenderer
{
    public class CustomFrameRenderer : Xamarin.Forms.Platform.Android.AppCompat.FrameRenderer
    {
        public CustomFrameRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            // The base call sits outside the try, so its exceptions are not logged here.
            // UpdateCornerRadius depends on the background drawable being in place.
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
            base.OnElementPropertyChanged(sender, e);
            try
            {
                if (e != null)
                {
                    if (e.PropertyName == nameof(CustomFrame.CornerRadius) || e.PropertyName == "CustomFrame")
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
                    // A null Element or a null CornerRadius leaves the current corners of the
                    // drawable untouched.
                    var cornerRadius = ((CustomFrame)Element)?.CornerRadius;
                    if (cornerRadius == null)
                        return;

                    // ToPixels converts Forms units to device pixels. For example, a TopLeft of 8
                    // on a density-2 screen becomes 16.
                    float topLeft = Context.ToPixels(cornerRadius.Value.TopLeft);
                    float topRight = Context.ToPixels(cornerRadius.Value.TopRight);
                    float bottomLeft = Context.ToPixels(cornerRadius.Value.BottomLeft);
                    float bottomRight = Context.ToPixels(cornerRadius.Value.BottomRight);
                    // SetCornerRadii takes x,y radius pairs in the order top-left, top-right,
                    // bottom-right, bottom-left. Each corner value is written twice so the corners
                    // are circular.
                    float[] radii = new float[] { topLeft, topLeft, topRight, topRight, bottomRight, bottomRight, bottomLeft, bottomLeft };
                    gd.SetCornerRadii(radii);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("OnElementPropertyChanged", ex);
            }
        }
    }
}
