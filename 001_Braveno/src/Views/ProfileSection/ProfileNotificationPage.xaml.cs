/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads the layout declared in its
 * compiled XAML.
 */
using Braveno.Models;
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ProfileSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileNotificationPage : ContentPage
    {
        public ProfileNotificationPage()
        {
            // Builds the controls defined in the XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
