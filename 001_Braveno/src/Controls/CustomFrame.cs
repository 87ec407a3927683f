/*
 * Hides Frame.CornerRadius with a property of the CornerRadius struct, zero on all corners by
 * default. Code holding a plain Frame reference still reaches the base property, not this one.
 */
using Xamarin.Forms;

namespace Braveno.Controls
{
    public class CustomFrame : Frame
    {
        public static new readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(CustomFrame), default(CornerRadius));

        public new CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
