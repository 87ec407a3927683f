/*
 * Paints the text of a GradientLabel with a horizontal gradient from TextColor1 to TextColor2. The
 * shader is rebuilt after the base renderer handles an element change and after every property
 * change, so color and text updates take effect without an extra hook.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Braveno.Droid.CustomRenderer;
using Braveno.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.ComponentModel;
using Braveno.AppLog;
using System;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Braveno.Controls.GradientLabel), typeof(Braveno.Droid.CustomRenderer.GradientLabelRenderer))]

namespace Braveno.Droid.CustomRenderer
{
    public class GradientLabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
    {
        public GradientLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            SetColors();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            SetColors();
        }

        void SetColors()
        {
            try
            {
                var myTextColor1 = (Element as GradientLabel).TextColor1.ToAndroid();
                var myTextColor2 = (Element as GradientLabel).TextColor2.ToAndroid();
                // The gradient runs along a horizontal line from x 0 to the control's current
                // MeasuredWidth. Clamp extends the edge colors beyond those ends.
                var shader = new Android.Graphics.LinearGradient(
                    (float)0.0, (float)0.0,
                    (float)this.Control.MeasuredWidth, (float)0.0,
                    myTextColor1, myTextColor2,
                    Android.Graphics.Shader.TileMode.Clamp);
                this.Control.Paint.SetShader(shader);
                // Invalidate forces a redraw so the new shader is used immediately.
                this.Control.Invalidate();
            }
            catch (Exception ex)
            {
                // Errors, such as Element not being a GradientLabel, are logged, and the previous
                // shader stays in place.
                LogManager.Savelog("SetColors", ex);
            }
        }
    }
}
