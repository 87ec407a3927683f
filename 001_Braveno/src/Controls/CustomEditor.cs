/*
 * Adds two bindable values to Editor: IsRoundedCorner, which is true by default, and BorderColor,
 * which is Color.Default by default. Both only store what is set, and reading them before any set
 * returns those defaults.
 */
using Xamarin.Forms;

namespace Braveno.Controls
{
    public class CustomEditor : Editor
    {
        public static readonly BindableProperty IsRoundedCornerProperty =
            BindableProperty.Create(nameof(IsRoundedCorner), typeof(bool), typeof(CustomEditor), true);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomEditor), Color.Default);

        public bool IsRoundedCorner
        {
            get => (bool)GetValue(IsRoundedCornerProperty);
            set => SetValue(IsRoundedCornerProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
    }
}
