/*
 * Code-behind for a XAML profile page that sets isPickerUsed on a tap and calls GetUserProfileData
 * each time the page appears.
 */
using System;
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Braveno.AppLog;

namespace Braveno.Views.ProfileSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        public ProfilePage()
        {         
            InitializeComponent();
        }
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            vm.isPickerUsed = true;
        }

        protected override void OnAppearing()
        {
           
            base.OnAppearing();
            // A failure in the data call is logged and swallowed, so the page still finishes
            // appearing rather than the exception escaping.
            try
            {
                vm.GetUserProfileData();//to refresh contact icon
            }
            catch (Exception ex)
            {
                LogManager.Savelog("OnAppearing", ex);
            }
        }
    }
}
