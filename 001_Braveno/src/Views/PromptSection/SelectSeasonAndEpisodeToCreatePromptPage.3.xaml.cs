/*
 * A Xamarin.Forms content page whose XAML is compiled at build time; the constructor loads that
 * markup into the page.
 */
using Braveno.Analytics;
using Braveno.Common;
using Braveno.Constants;
using Braveno.Controls;
using Braveno.Helper;
using Braveno.Model.DataModel;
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
            // Builds the controls declared in the XAML. Named elements stay null until this call
            // runs, so any later setup must come after it.
            InitializeComponent();
        }
    }
}
