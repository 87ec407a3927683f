/*
 * Code-behind for a ContentView whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.PartialViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomTabbedPage : ContentView
    {
        public CustomTabbedPage()
        {
            // Builds the XAML-declared children; they are unavailable before this call.
            InitializeComponent ();
        }
    }
}
