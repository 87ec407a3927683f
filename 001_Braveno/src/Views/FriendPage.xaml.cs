/*
 * Drives a friends screen whose lists are bound to the view model vm. The constructor assigns the
 * item and group-header templates. OnAppearing, and also a search box left empty, reset vm to a
 * blank, unfiltered state and ask it to reload. The item-appearing handlers request the next page
 * when the last row of a list scrolls into view. Each handler catches exceptions and passes them
 * to LogManager.Savelog under its own name, so failures are logged rather than raised to the UI.
 */
using System;
using Braveno.AppLog;
using Braveno.Models;
using Braveno.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FriendPage : ContentPage
    {
        public FriendPage()
        {
            InitializeComponent();
            // The template factory runs each time the list needs a cell, so every cell gets a new
            // instance that receives this page through parentValues.
            friendData.ItemTemplate = new DataTemplate(() => new f { parentValues = new object[] { this } }.LoadDataTemplate());
            sortedFriendData.ItemTemplate = new DataTemplate(() => new i { parentValues = new object[] { this } }.LoadDataTemplate());
            sortedFriendData.GroupHeaderTemplate = CreateFriendItemTemplate();
            searchedList.ItemTemplate = CreateSearchedFriendTemplate();
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                vm.IsBusy = true;
                vm.IsOnAppearfriends = true;
                // IsTVWithFriendEnable is flipped rather than set, so its value after each
                // appearance depends on how often it was toggled before, here and in
                // searchText_Unfocused.
                vm.IsTVWithFriendEnable = !vm.IsTVWithFriendEnable;
                vm.SearchEntryText = string.Empty;
                vm.IsCloseVisible = false;
                vm.IsSearchLabelVisible = false;
                // The collections are replaced before ShowFilterCommandClicked runs, so no rows
                // from the previous visit remain.
                vm.FriendLists = new System.Collections.ObjectModel.ObservableCollection<FriendListModel>();
                vm.SearchedFriendLists = new System.Collections.ObjectModel.ObservableCollection<FriendListModel>();
                vm.FriendListGroupedList = new System.Collections.ObjectModel.ObservableCollection<SortedFriendListGroupingModel<string, string, string, string, string, Braveno.APIServices.APIModel.ResponseModel.GetSortedBuddyListData>>();
                vm.ShowFilterCommandClicked();
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("OnAppearing", ex);
                base.OnAppearing();
            }
        }

        private void OnTextChange(object sender, TextChangedEventArgs e)
        {

        }

        void friendNickNameEntry_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
        }

        async void friendData_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            try
            {
                // Reading the last element throws when FriendLists is empty, and the catch below
                // then logs it without requesting a page. Example: with 20 rows, when the row at
                // index 19 appears, PageNumber moves from 1 to 2 and page 2 is loaded.
                var item = vm.FriendLists[vm.FriendLists.Count - 1];
                if (e.Item == item)
                {
                    vm.PageNumber = vm.PageNumber + 1;
                    await vm.LoadNextPage(vm.PageNumber);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("friendData_ItemAppearing", ex);

            }

        }

        void searchedList_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            try
            {
                var item = vm.SearchedFriendLists[vm.SearchedFriendLists.Count - 1];
                if (e.Item == item)
                {
                    {
                        vm.SearchListPageNumber = vm.SearchListPageNumber + 1;
                        // Unlike the friend list, this load is not awaited. It sends the box's
                        // current text, so the next page matches the same query.
                        vm.GetSearchedListData(searchText.Text, vm.SearchListPageNumber);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("searchedList_ItemAppearing", ex);
            }
        }

        void searchText_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                // The reset happens only when the search box is null, empty or whitespace; a box
                // that still holds text keeps its results after losing focus.
                if (searchText.Text == null || string.IsNullOrWhiteSpace(searchText.Text))
                {
                    // This repeats the reset from OnAppearing, leaving SearchEntryText and IsBusy
                    // alone, and then reloads through ShowFilterCommandClicked.
                    vm.IsTVWithFriendEnable = !vm.IsTVWithFriendEnable;
                    vm.FriendLists = new System.Collections.ObjectModel.ObservableCollection<FriendListModel>();
                    vm.SearchedFriendLists = new System.Collections.ObjectModel.ObservableCollection<FriendListModel>();
                    vm.FriendListGroupedList = new System.Collections.ObjectModel.ObservableCollection<SortedFriendListGroupingModel<string, string, string, string, string, Braveno.APIServices.APIModel.ResponseModel.GetSortedBuddyListData>>();
                    vm.IsCloseVisible = false;
                    vm.IsSearchLabelVisible = false;
                    vm.ShowFilterCommandClicked();
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("searchText_Unfocused", ex);
            }
        }
    }
}
