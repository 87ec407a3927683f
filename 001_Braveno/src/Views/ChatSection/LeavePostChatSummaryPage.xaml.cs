/*
 * Each time the page appears it resets the user-option visibility flag, and it routes the hardware
 * back button to a handler, logging any exception that handler throws.
 */
using System;
using Braveno.AppLog;
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ChatSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeavePostChatSummaryPage : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.IsUserOptionVisible = false;
        }
        protected override bool OnBackButtonPressed()
        {
            try
            {
                vm.BackButtonClick();
                // Returning true consumes the back press, so the page's default back navigation
                // does not run.
                return true;
            }
            catch(Exception e)
            {
                LogManager.Savelog(nameof(OnBackButtonPressed), e);
                // The press stays consumed even when the handler throws.
                return true;
            }
        }
    }
}
