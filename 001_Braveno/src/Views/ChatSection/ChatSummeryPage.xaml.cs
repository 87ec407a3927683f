/*
 * Page code-behind whose swipe handler reads the swiped chat-summary item and passes its room and
 * prompt identifiers to vm before setting IsLeaveChatVisible.
 */
using System;
using Braveno.AppLog;
using Braveno.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ChatSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatSummeryPage
    {
        public ChatSummeryPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void OnDelete(object sender, EventArgs e)
        {
            try
            {
                // If the sender isn't a SwipeItem or its BindingContext isn't this model, the null
                // result throws, and the catch below logs it.
                GetPostChatSummaryModel getPostChatSummaryModel = (sender as SwipeItem).BindingContext as GetPostChatSummaryModel;
                vm.RoomId = getPostChatSummaryModel.RoomId;
                vm.PromptId = getPostChatSummaryModel.PromptId;
                // Set last, so both identifiers are already assigned when the flag turns true.
                vm.IsLeaveChatVisible = true;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("OnDelete", ex);
            }
        }
    }
}
