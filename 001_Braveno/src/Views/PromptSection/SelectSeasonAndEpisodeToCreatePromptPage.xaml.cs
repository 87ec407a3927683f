/*
 * Page whose constructor builds its XAML-defined content, then immediately calls GetSeasonList on
 * vm.
 */
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.PromptSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectSeasonAndEpisodeToCreatePromptPage : ContentPage
    {
        public SelectSeasonAndEpisodeToCreatePromptPage()
        {
            InitializeComponent();
            // Called after InitializeComponent so that anything the XAML sets up already exists.
            vm.GetSeasonList();
        }
    }
}
