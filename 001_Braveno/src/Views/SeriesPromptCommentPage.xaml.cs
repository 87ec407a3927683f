/*
 * Runs a comment-entry page that keeps the message list scrolled to its newest item and screens
 * the typed comment with a toxicity check. The constructor registers two MessagingCenter handlers:
 * one scrolls to the end, one unfocuses the editor. OnAppearing and editor focus both send the
 * scroll message, so they depend on the constructor having subscribed first. Typing triggers a
 * check at each trailing space, while losing focus runs a check that can also disable sending.
 * Exceptions in every handler are logged rather than rethrown.
 */
using Braveno.AppLog;
using Braveno.Controls;
using Braveno.Helper;
using static Braveno.Services.MessageAndProfileServices;
using Braveno.ViewModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeriesPromptCommentPage : ContentPage
    {
        public SeriesPromptCommentPage()
        {
            InitializeComponent();
            try
            {
                // Unsubscribing before subscribing keeps at most one scroll handler registered for
                // this page and message key.
                MessagingCenter.Unsubscribe<SeriesPromptCommentPageViewModel>(this, AppResource.ScrollToMessageText);
                MessagingCenter.Subscribe<SeriesPromptCommentPageViewModel>(this, AppResource.ScrollToMessageText, (sender) =>
                {
                    if (vm.PromptCommentList.Count > 0)
                    {
                        // ScrollTo touches the native list, so it is queued onto the UI thread.
                        // The count check on vm.PromptCommentList avoids scrolling when there are
                        // no comments.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            var lastItem = ListViewMessages.ItemsSource.Cast<object>().LastOrDefault();
                            ListViewMessages.ScrollTo(lastItem, ScrollToPosition.End, true);
                        });
                    }
                });



                MessagingCenter.Unsubscribe<SeriesPromptCommentPageViewModel>(this, AppResource.unfocusText);
                // Any sender of this key on the view model type dismisses the keyboard by
                // unfocusing chatEntry on the UI thread.
                MessagingCenter.Subscribe<SeriesPromptCommentPageViewModel>(this, AppResource.unfocusText, (value) =>
                {

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        chatEntry.Unfocus();
                    });
                });

            }
            catch (Exception ex)
            {
                LogManager.Savelog("SeriesPromptCommentPage", ex);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Status bar styling is applied only on iOS.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        var statusBarStyle = DependencyService.Get<Interfaces.IStatusBarStyleManager>();
                        DependencyService.Get<Interfaces.IStatusBarStyleManager>().HideStatusBar();
                        statusBarStyle.SetLightTheme();
                    });
                }
                // Scrolls to the latest comment each time the page is shown.
                MessagingCenter.Send(vm, AppResource.ScrollToMessageText);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("OnAppearing", ex);
            }

            // The send button starts disabled on every appearance, even if text remains in the
            // editor.
            vm.IsSendbuttonEnable = false;

        }
        private void chatEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                MessagingCenter.Send(vm, AppResource.ScrollToMessageText);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("chatEntry_Focused", ex);
            }
        }

        private void chatEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Past 150 characters the editor stops growing and keeps a fixed height. For
                // example, 151 characters disables auto-size, while 150 still resizes with text
                // changes. Both branches run the same profanity check.
                if (chatEntry.Text.Length > 150)
                {
                    chatEntry.AutoSize = EditorAutoSizeOption.Disabled;
                    checkProfanityWords(e);
                }
                else
                {
                    chatEntry.AutoSize = EditorAutoSizeOption.TextChanges;
                    checkProfanityWords(e);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("chatEntry_TextChanged", ex);
            }
        }

        /// <summary>
        /// Checks the toxicity of the text message.
        /// </summary>
        /// <param name="e">The text changed event arguments.</param>
        public async void checkProfanityWords(TextChangedEventArgs e)
        {
            try
            {
                // Trigger the method only when entering space key press.
                if (e.NewTextValue.EndsWith(" "))
                {
                    // The service checks vm.CommentText, not e.NewTextValue. The error appears
                    // only when the text is flagged and GetNightfallStatusPrevent returns false.
                    // When that status is true, the current error state is left unchanged.
                    if (await MessageAndProfileServiceUtil.CheckToxicityThroughNightFall(vm.CommentText).ConfigureAwait(false))
                    {
                        if (!await MessageAndProfileServiceUtil.GetNightfallStatusPrevent())
                        {
                            vm.IsCommentErrorVisible = true;
                            vm.CommentErrorText = "Profanity or rude language detected. Consider changing the text.";
                            return;
                        }
                    }
                    else
                    {
                        // Text that is not flagged clears a previously shown error.
                        vm.IsCommentErrorVisible = false;
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.Savelog("checkProfanityWords", ex);
            }
        }
        private async void chatEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Both calls must return true for the text to count as unsafe. The second call
                // replaces the first result rather than combining with it.
                var isUnsafe = await MessageAndProfileServiceUtil.CheckToxicityThroughNightFall(vm.CommentText).ConfigureAwait(false);
                if (isUnsafe)
                {
                    isUnsafe = await MessageAndProfileServiceUtil.GetNightfallStatusPrevent();

                }

                // When the text is unsafe, sending is blocked by disabling the button and swapping
                // its image. Text that is not unsafe leaves the error and button state untouched.
                if (isUnsafe)
                {
                    vm.IsCommentErrorVisible = true;
                    vm.CommentErrorText = AppResource.ProfanityNotAllowedPleaseTryChangingTheTextText;
                    vm.IsSendbuttonEnable = false;
                    vm.SendButtonImage = AppResource.MessageSendDisableText;
                }


            }
            catch (Exception ex)
            {
                LogManager.Savelog("chatEntry_Unfocused", ex);
            }

        }
    }
}
