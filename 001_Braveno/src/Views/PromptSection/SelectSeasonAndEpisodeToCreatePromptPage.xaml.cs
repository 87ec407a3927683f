using Braveno.ModelClass;
using Braveno.ViewModel;
using Braveno.ViewModel.Converter;
using Braveno.ViewModel.SeasonEpisodeVM;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.PromptSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectSeasonAndEpisodeToCreatePromptPage : ContentPage
    {
        public SelectSeasonAndEpisodeToCreatePromptPage()
        {
            // Builds the layout declared in the XAML; named elements stay null until this runs, so
            // code using them goes after.
            InitializeComponent();
        }
    }
}
