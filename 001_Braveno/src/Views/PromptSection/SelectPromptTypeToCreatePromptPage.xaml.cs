/*
 * Code-behind for a Xamarin.Forms page whose constructor loads its XAML layout, compiled at build
 * time.
 */
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.PromptSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectPromptTypeToCreatePromptPage : ContentPage
    {
        public SelectPromptTypeToCreatePromptPage()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
