/*
 * Content page whose hardware back press calls vm.HomePageButtonClicked instead of the default
 * back navigation.
 */
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.PromptSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromptAddedSuccessPage : ContentPage
    {
        public PromptAddedSuccessPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            vm.HomePageButtonClicked();
            // Returning true marks the press handled, so Xamarin.Forms does not also pop this
            // page.
            return true;
        }
    }
}
