/*
 * Xamarin.Forms page code-behind that builds its XAML layout, then binds it to a new view model.
 */
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Braveno.Views
{
 [XamlCompilation(XamlCompilationOptions.Compile)]
 public partial class HowMuchYouHaveWatched:ContentPage
    {
     public HowMuchYouHaveWatched()
     {
         InitializeComponent();
         // Each page instance creates its own view model, so no state is shared between pages.
         BindingContext = new HowMuchHaveYouWatchedViewModel();
     }
   }
}
