/*
 * Adds two bindable colors to Label, TextColor1 and TextColor2, both Color.Default until set; they
 * are separate from the base TextColor.
 */
using Xamarin.Forms;

namespace Braveno.Controls
{
    public class GradientLabel : Label
    {
        /// <summary>
        /// Each color has its own BindableProperty, so either can be bound or styled without the
        /// other.
        /// </summary>
        public static readonly BindableProperty TextColor1Property =
            BindableProperty.Create(nameof(TextColor1), typeof(Color), typeof(GradientLabel), Color.Default);

        public static readonly BindableProperty TextColor2Property =
            BindableProperty.Create(nameof(TextColor2), typeof(Color), typeof(GradientLabel), Color.Default);

        public Color TextColor1
        {
            get => (Color)GetValue(TextColor1Property);
            set => SetValue(TextColor1Property, value);
        }

        public Color TextColor2
        {
            get => (Color)GetValue(TextColor2Property);
            set => SetValue(TextColor2Property, value);
        }
    }
}
