/*
 * Adds a bindable Placeholder string to DatePicker; no default is given, so it is null until set.
 */
using Xamarin.Forms;

namespace Braveno.Controls
{
    public class CustomDatePicker : DatePicker
    {
        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CustomDatePicker));

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }
    }
}
