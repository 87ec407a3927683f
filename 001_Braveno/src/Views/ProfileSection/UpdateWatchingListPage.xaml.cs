/*
 * Pages search results into a list as the user scrolls, and clears the search when its box is left
 * blank. When the item currently last in vm.SearchData appears, the handler raises vm.PageNumber
 * and passes it to vm.LoadNextPage. The constructor and both working handlers log exceptions
 * through LogManager instead of letting them escape.
 */
using Braveno.AppLog;
using Braveno.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ProfileSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateWatchingListPage : ContentPage
    {
        public UpdateWatchingListPage()
        {
            try
            {
                // If this throws, the error is logged and the page is still constructed.
                InitializeComponent();

            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(UpdateWatchingListPage), ex);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void OnTextChange(object sender, TextChangedEventArgs e)
        {

        }

        private async void SearchDataList_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                // An empty SearchData makes the index -1, which throws into the catch below and is
                // logged.
                var last = vm.SearchData[vm.SearchData.Count - 1];
                // Only the item that is last at this moment triggers a load.
                if (e.Item == last)
                {
                    // For example, 0 becomes 20 and 20 is passed on, then 40 on the next end of
                    // the list.
                    vm.PageNumber += 20;
                    await vm.LoadNextPage(vm.PageNumber);
                }

            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(SearchDataList_ItemAppearing), ex);
            }
        }

        private void searchText_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Null, empty or whitespace-only text counts as blank, and any other text is kept
                // when focus leaves.
                if (string.IsNullOrWhiteSpace(searchText.Text))
                {
                    vm.ClearAllText();
                }

            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(searchText_Unfocused), ex);
            }
        }
    }
}
