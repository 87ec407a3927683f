/*
 * Loads a fixed terms-and-conditions PDF link in the page's Webview during construction. On
 * Android the link goes through the control's URI property, zoom is configured and the view
 * reloads. Every other platform assigns the link as the standard Source instead.
 */
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace Braveno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PDFWebView : ContentPage
    {
        private string url1 = "https://admin.docs-host.example/document/TermsConditions.pdf";

        public PDFWebView()
        {
            InitializeComponent();

            if (Device.RuntimePlatform == "Android")
            {
                // Android uses the URI property, not Source, so the reload below is what displays
                // it.
                Webview.URI = url1;

                // Enable zoom controls using XF platform specifics
                Webview.On<Xamarin.Forms.PlatformConfiguration.Android>().EnableZoomControls(true);
                // Gestures can zoom, but no zoom buttons are drawn over the document.
                Webview.On<Xamarin.Forms.PlatformConfiguration.Android>().DisplayZoomControls(false);

                Webview.Reload();
            }
            else
            {
                // Non-Android platforms get no zoom configuration and no reload.
                Webview.Source = url1;
            }
        }
    }
}
