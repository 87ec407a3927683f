using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ProfileSection
{
    public partial class ProfilePage : ContentPage
    {
    }
}
