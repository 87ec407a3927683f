/*
 * Removes the native chrome from the Android date picker and can show placeholder text in place of
 * the date. When the first element is attached, it drops the control background and zeroes margins
 * and padding. Then, on every element change, a non-blank Placeholder replaces the text that is
 * shown.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Braveno.Controls;
using Braveno.Droid.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Braveno.Controls.CustomDatePicker), typeof(Braveno.Droid.CustomRenderer.CustomDatePickerRenderer))]

namespace Braveno.Droid.CustomRenderer
{
    [System.Obsolete]
    public class CustomDatePickerRenderer : DatePickerRenderer
    {
        public static void Init()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            // OldElement is null only on first attachment, so the background and spacing reset
            // happens once per renderer.
            if (e.OldElement == null)
            {
                Control.Background = null;
                var layoutParams = new ViewGroup.MarginLayoutParams(Control.LayoutParameters);
                layoutParams.SetMargins(0, 0, 0, 0);
                LayoutParameters = layoutParams;
                Control.LayoutParameters = layoutParams;
                Control.SetPadding(0, 0, 0, 0);
                SetPadding(0, 0, 0, 0);
            }

            var element = Element as CustomDatePicker;
            // A null, empty or whitespace-only Placeholder leaves the date text that the base
            // renderer set.
            if (!string.IsNullOrWhiteSpace(element.Placeholder))
            {
                Control.Text = element.Placeholder;
            }
        }
    }
}
