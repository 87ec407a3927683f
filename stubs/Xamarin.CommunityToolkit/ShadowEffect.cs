// Stands in for Xamarin.CommunityToolkit.Effects.ShadowEffect: the attached shadow properties, kept on the view.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public static class ShadowEffect
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.CreateAttached("Color", typeof(Color), typeof(ShadowEffect), Color.Default);

        /// <summary>
        /// Radius has no GetRadius or SetRadius here, unlike the toolkit; setting any property only
        /// stores the value, with no shadow effect attached.
        /// </summary>
        public static readonly BindableProperty RadiusProperty =
            BindableProperty.CreateAttached("Radius", typeof(double), typeof(ShadowEffect), -1d);

        public static readonly BindableProperty OffsetXProperty =
            BindableProperty.CreateAttached("OffsetX", typeof(double), typeof(ShadowEffect), 0d);

        public static readonly BindableProperty OffsetYProperty =
            BindableProperty.CreateAttached("OffsetY", typeof(double), typeof(ShadowEffect), 0d);

        public static Color GetColor(BindableObject view) => (Color)view.GetValue(ColorProperty);

        public static void SetColor(BindableObject view, Color value) => view.SetValue(ColorProperty, value);

        public static double GetOffsetX(BindableObject view) => (double)view.GetValue(OffsetXProperty);

        public static void SetOffsetX(BindableObject view, double value) => view.SetValue(OffsetXProperty, value);

        public static double GetOffsetY(BindableObject view) => (double)view.GetValue(OffsetYProperty);

        public static void SetOffsetY(BindableObject view, double value) => view.SetValue(OffsetYProperty, value);
    }
}
