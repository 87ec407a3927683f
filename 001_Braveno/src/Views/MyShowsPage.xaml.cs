/*
 * Whenever the page appears, it zeroes two position values before calling GetAllData, so each
 * visit starts again from position zero.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Braveno.ViewModel;
using Braveno.Helper;

namespace Braveno.Views
{
    public partial class MyShowsPage : ContentPage
    {

        public MyShowsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The reset runs on every appearance, not just the first.
            vm.CarouselPosition = 0;
            vm.KeepBantringPosition = 0;
            vm.GetAllData();
        }

    }
}
