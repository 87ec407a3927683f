/*
 * Draws a Forms Editor with a transparent background. When its rounded-corner flag is turned off,
 * it replaces that background with a square, one-pixel gray border and 10-pixel padding. Errors
 * during element change and while building the border are swallowed without logging. Errors during
 * property change propagate.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Braveno.Droid.CustomRenderer;
using Braveno.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content.Res;
using System.ComponentModel;
using Android.Views;
using System.Security;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Braveno.Controls.CustomEditor), typeof(Braveno.Droid.CustomRenderer.CustomEditorRenderer))]

namespace Braveno.Droid.CustomRenderer
{
    public class CustomEditorRenderer : EditorRenderer
    {
        public CustomEditorRenderer(Context context) : base(context)
        {
        }

        [SecuritySafeCritical]
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            try
            {
                base.OnElementChanged(e);

                // Control is null until a native view exists. The transparent drawable removes the
                // default EditText background.
                if (Control != null)
                {
                    Control.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
                }

                base.OnElementChanged(e);
            }
            catch
            {

            }
        }

        [SecuritySafeCritical]
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var element = (CustomEditor)Element;

            // The square border is built only when IsRoundedCorner changes and its new value is
            // false. Every other property change goes to the else branch.
            if (CustomEditor.IsRoundedCornerProperty.PropertyName == e.PropertyName && !(element.IsRoundedCorner))
            {
                // BorderColor is cleared on the Forms element first, and then CreateEditor applies
                // the native drawable.
                element.BorderColor = Color.Transparent;
                CreateEditor();
            }
            else
                base.OnElementPropertyChanged(sender, e);
        }

        [SecurityCritical]
        private void CreateEditor()
        {
            try
            {
                var shape = new GradientDrawable();
                shape.SetCornerRadius(0);
                shape.SetStroke(1, Color.Gray.ToAndroid());
                Control.Background = shape;
                Control.SetPadding(10, 10, 10, 10);
            }
            catch
            {

            }
        }
    }
}
