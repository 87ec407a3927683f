/*
 * Adds to WebView a bindable IsPdf flag, false by default, and a URI string, null by default. URI
 * is a separate property from WebView's own Source, so setting one does not set the other.
 */
using Xamarin.Forms;

namespace Braveno.Controls
{
    public class PdfViewRenderercs : WebView
    {
        public static readonly BindableProperty IsPdfProperty =
            BindableProperty.Create(nameof(IsPdf), typeof(bool), typeof(PdfViewRenderercs), false);

        public static readonly BindableProperty URIProperty =
            BindableProperty.Create(nameof(URI), typeof(string), typeof(PdfViewRenderercs));

        public bool IsPdf
        {
            get => (bool)GetValue(IsPdfProperty);
            set => SetValue(IsPdfProperty, value);
        }

        public string URI
        {
            get => (string)GetValue(URIProperty);
            set => SetValue(URIProperty, value);
        }
    }
}
