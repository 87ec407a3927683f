/*
 * Code-behind for a reusable content view whose constructor only builds the controls declared in
 * its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Braveno.Views.PartialViews {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CustomLoader : ContentView {
        
        public CustomLoader() {
            // Builds the markup's element tree; any code touching named elements must run after
            // this call.
            this.InitializeComponent();
        }
    }
}
