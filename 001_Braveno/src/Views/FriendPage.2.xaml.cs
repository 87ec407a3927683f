/*
 * Handles scroll, text and focus events for the page's lists and entries. When the last item of a
 * list appears, the page calls that list's loader again. A search text length of three or more
 * characters decides two things: the friend-list handler stops loading, and the close control
 * becomes visible.
 */
using System;
using System.Runtime.CompilerServices;
using Braveno.API;
using Braveno.Helper;
using Braveno.Model;
using Braveno.ViewModel;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.Helpers;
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
        }

        void searchedList_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {

            var item = e.Item as FriendList;
            try
            {
                // The loader only runs when the final row comes into view. If the list is empty,
                // Count - 1 is -1, the indexer throws, and the empty catch swallows the exception.
                if (item == vm.SearchedFriendLists[vm.SearchedFriendLists.Count - 1])
                {
                    GetSearchedList();
                }
            }
            catch (Exception ex)
            {
            }

        }
        void friendData_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            // Text of up to two characters counts as no search, so the friend list keeps loading.
            // For example, "ab" loads more and "abc" does not.
            if (vm.SearchEntryText.Length <= 2)
            {

                var item = e.Item as FriendList;
                try
                {
                    if (item == vm.FriendLists[vm.FriendLists.Count - 1])
                    {
                        GetFriendList();
                    }
                }
                catch (Exception ex)
                {
                }
            }


        }

        void OnTextChange(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {

            // This uses the same two-character threshold: short text empties the searched results
            // and hides the close control.
            if (vm.SearchEntryText.Length <= 2)
            {

                if (vm.SearchedFriendLists.Count > 0)
                {
                    vm.SearchedFriendLists.Clear();
                }

                vm.IsCloseVisible = false;
            }
            else
            {
                vm.IsCloseVisible = true;
            }


        }

        void searchText_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {

            // The search label returns only when the entry is left with no text.
            if (String.IsNullOrEmpty(vm.SearchEntryText))
            {
                vm.IsSearchLabelVisible = true;
            }

        }

        void friendNickNameEntry_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // Focusing the nickname entry clears any earlier error text.
            vm.NickNameErrorText = "";
        }
    }
}
