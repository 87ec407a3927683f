/*
 * Shows PdfViewRenderercs elements in an Android WebView. It loads the element's URI directly, or
 * through the embedded Google Docs viewer when IsPdf is set. Before anything loads, file URLs are
 * blocked from reading other files or other origins.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Braveno.Controls;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Braveno.Controls.PdfViewRenderercs), typeof(Braveno.Droid.CustomRenderer.WebViewRendererAndroid))]

namespace Braveno.Droid.CustomRenderer
{
    public class WebViewRendererAndroid : WebViewRenderer
    {
        public WebViewRendererAndroid(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                var element = Element as PdfViewRenderercs;
                Control.Settings.AllowFileAccessFromFileURLs = false;
                Control.Settings.AllowUniversalAccessFromFileURLs = false;
                if (element.IsPdf)
                {
                    // The viewer service fetches the document itself, so the URI is appended as-is
                    // after url= and must be reachable from that service.
                    string url = "https://docs.google.com/gview?embedded=true&url=" + element.URI;
                    Control.LoadUrl(url);
                }
                else
                {
                    Control.LoadUrl(element.URI);
                }
            }
        }
    }
}
