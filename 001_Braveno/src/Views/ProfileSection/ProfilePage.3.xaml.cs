using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ProfileSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
    }
}
