/*
 * Code-behind for a Xamarin.Forms page that only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ChatSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeavePostChatSummaryPage : ContentPage
    {
        public LeavePostChatSummaryPage()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
