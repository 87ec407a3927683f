/*
 * Code-behind for a chat room page. It builds the item templates for the friend-search and
 * reaction lists, keeps the message list scrolled to its last item, sizes the message editor and
 * filters friends by search text. The constructor registers MessagingCenter handlers. OnAppearing
 * and focusing the entry send ScrollToMessageText, which those handlers turn into a main-thread
 * scroll to the newest item. The static CommonUtils.LeaveChatShowHide flag is read and cleared on
 * appearing, and the back button is always consumed after read messages are updated.
 */
using System;
using System.Collections.Generic;
using Braveno.ViewModel;
using System.Linq;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Braveno.Models;
using Braveno.AppLog;
using Braveno.Utility;
using Braveno.Helper;
using Braveno.Controls;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ChatSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatRoomPage : ContentPage
    {
        public ChatRoomPage()
        {
            InitializeComponent();
            // Each search-result cell is created through CreateSearchFriendCell instead of a XAML
            // template.
            SearchFriendDataList.ItemTemplate = new DataTemplate(CreateSearchFriendCell);
            ImageReactionType.ItemTemplate = ImageReactionTemplate;
            selectImageReactionType.ItemTemplate = SelectImageReactionTemplate;

            // Unsubscribing first leaves this page with at most one handler for the message, so a
            // single send never scrolls twice.
            MessagingCenter.Unsubscribe<ChatRoomPageViewModel>(this, AppResource.ScrollToMessageText);
            MessagingCenter.Subscribe<ChatRoomPageViewModel>(this, AppResource.ScrollToMessageText, (sender) =>
                {
                    // When vm.MessagesList is empty there is nothing to scroll to, so the handler
                    // does nothing.
                    if (vm.MessagesList.Count > 0)
                    {
                        // ScrollTo works on the ListView, so it is posted to the main thread
                        // whatever thread sent the message.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            var item = ListViewMessages.ItemsSource.Cast<object>().LastOrDefault();
                            ListViewMessages.ScrollTo(item, ScrollToPosition.End, true);
                        });
                    }
                });

            MessagingCenter.Unsubscribe<ChatRoomPageViewModel>(this, AppResource.unfocusText);
            MessagingCenter.Subscribe<ChatRoomPageViewModel>(this, AppResource.unfocusText, (value) =>
            {
                // Removing focus from chatEntry is also posted to the main thread, for the same
                // reason as the scroll.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    chatEntry.Unfocus();
                });

            });

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Sending the message triggers the handler registered in the constructor, so the
                // page opens at the last message.
                MessagingCenter.Send(vm, AppResource.ScrollToMessageText);
                if (CommonUtils.LeaveChatShowHide)
                {
                    // The flag is cleared before the option is shown, so one setting of it reveals
                    // the leave-chat option on one appearance only.
                    CommonUtils.LeaveChatShowHide = false;
                    vm.IsLeaveChatVisible = true;
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("OnAppearing", ex);
            }
            // This sits outside the try block, so the send button is disabled on every appearance,
            // even when the code above threw.
            vm.IsSendbuttonEnable = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Both paths return true, so the back press is consumed here and the default back
                // action does not run; a failure in UpdateReadMessageMethod is only logged.
                vm.UpdateReadMessageMethod();
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("OnBackButtonPressed", ex);
                return true;
            }

        }

        private void chatEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Focusing the editor scrolls the list so the newest message stays in view while
                // typing.
                MessagingCenter.Send(vm, AppResource.ScrollToMessageText);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("chatEntry_Focused", ex);
            }

        }

        private void chatEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Above 150 characters the editor stops resizing with its text. For example, 151
            // characters gives Disabled and 150 gives TextChanges.
            if (chatEntry.Text.Length > 150)
            {
                chatEntry.AutoSize = EditorAutoSizeOption.Disabled;
            }
            else
            {
                chatEntry.AutoSize = EditorAutoSizeOption.TextChanges;
            }

        }

        #region Search within conversation
        /// <summary>
        /// Filters CommonUtils.FriendData by a case-insensitive substring match on FriendName; "an"
        /// matches "Dana". Null or empty text restores the full list. With no matches, FriendLists
        /// keeps its previous contents.
        /// </summary>
        private void OnTextChange(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(searchText.Text))
                {
                    vm.IsCloseVisible = true;

                    if (searchText.Text.Length >= 1)
                    {
                        List<FriendListModel> serachData = CommonUtils.FriendData.Where(x =>
                                              x.FriendName.ToLower().Contains(searchText.Text.ToLower())).ToList();
                        if (serachData.Count != 0)
                        {
                            foreach (var item in serachData)
                            {
                                vm.FriendLists = new ObservableCollection<FriendListModel>(serachData);
                                FriendListModel searchFriendModle = new FriendListModel();
                                // Names already in CommonUtils.FriendSearchedData get height 20
                                // and highlight text; the others get the unchecked image, black
                                // text and height 14.
                                if (CommonUtils.FriendSearchedData.Any(x => x.FriendName.Equals(item.FriendName)))
                                {
                                    searchFriendModle.ImageHeight = 20;
                                    searchFriendModle.ShowTextColor = Color.FromHex("#00E4F5");
                                }
                                else
                                {
                                    searchFriendModle.CheckBoxImage = AppResource.UncheckedText;
                                    searchFriendModle.ShowTextColor = Color.Black;
                                    searchFriendModle.InitailNameFame = AppResource.ProfileEllipseText;
                                    searchFriendModle.ImageHeight = 14;
                                }
                            }
                        }
                    }
                    else
                    {
                        vm.FriendLists = new ObservableCollection<FriendListModel>(CommonUtils.FriendData);
                    }

                }
                else
                {
                    vm.FriendLists = new ObservableCollection<FriendListModel>(CommonUtils.FriendData);
                }
            }
            catch (Exception ex)
            {
                // On any exception the list is replaced with an empty one and the error is logged.
                vm.FriendLists = new ObservableCollection<FriendListModel>();
                LogManager.Savelog("OnTextChange", ex);
            }
        }

        #endregion
    }
}
