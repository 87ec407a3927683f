/*
 * Code-behind for a Xamarin.Forms page whose XAML markup is compiled at build time.
 */
using Braveno.Helper;
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ProfileSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfileWatchListPage : ContentPage
    {
        public UserProfileWatchListPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
