/*
 * Pages through and resets a search result list on this page. When the last loaded item scrolls
 * into view, the offset grows by 20 and the next page is loaded. When the search box loses focus
 * while empty, the search flags and results are cleared and loading restarts at offset 0. Both
 * handlers share vm's Page1 offset and SearchData list, and log exceptions instead of rethrowing
 * them.
 */
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Braveno.ViewModel;
using Braveno.Helper;
using Braveno.Controls;
using Braveno.Models;
using Braveno.Views.PartialViews;
using Braveno.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Braveno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WatchingInterestPage : ContentPage
    {
        public WatchingInterestPage()
        {
            InitializeComponent();
        }
        private async void OnTextChange(object sender, TextChangedEventArgs e)
        {
           
        }

        private async void SearchDataList_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                var dataList = vm.SearchData;
                // If SearchData is empty, Count - 1 is -1 and the indexer throws; the catch below
                // logs it.
                var lastListItem = dataList[dataList.Count - 1];
                if (e.Item == lastListItem)
                {
                    // Page1 acts as an item offset, so successive last-item appearances give 0,
                    // 20, 40 and so on.
                    vm.Page1 = vm.Page1 + 20;
                    await vm.LoadNextPage(vm.Page1);
                }
            }
            catch (Exception ee)
            {
                AppLog.LogManager.Savelog("SearchDataList_ItemAppearing", ee);
            }
        }

        private async void searchText_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(searchText.Text))
                {
                    vm.IsSearchLabelVisible = false;
                    vm.IsCloseVisible = false;
                    vm.IsSearchShowEmptyMessage = false;
                    vm.IsShowListVisible = true;
                    // A fresh collection replaces the old results before reloading, so the list
                    // refills from offset 0 only.
                    vm.SearchData = new ObservableCollection<SearchData>();
                    vm.Page1 = 0;
                    await vm.LoadNextPage(vm.Page1);
                }
            }
            catch (Exception ee)
            {
                AppLog.LogManager.Savelog("searchText_Unfocused", ee);
            }
        }
    }
}
