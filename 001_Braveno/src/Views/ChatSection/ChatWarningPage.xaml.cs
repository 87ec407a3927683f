/*
 * Shows one of five chat warnings chosen by a status code. The constructor stores the code on vm.
 * Each time the page appears, OnAppearing turns a code from 1 to 5 into exactly one visible flag
 * and hides the other four. The back button either replaces the main page with the notification
 * list, when the shared notification-click flag is set, or pops this page off the navigation
 * stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Braveno.AppLog;
using Braveno.Utility;


namespace Braveno.Views.ChatSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatWarningPage : ContentPage
    {
        public ChatWarningPage(int status)
        {
            InitializeComponent();
            // The status is stored here and read later in OnAppearing. Any int is accepted.
            vm.StatusValue = status;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // A code outside 1 to 5 matches no case, so all five flags keep whatever values
                // they already held. For example, a status of 0 changes nothing.
                switch (vm.StatusValue)
                {
                    case 1: //sender chat time is expired
                        vm.IsSenderTimeExpiredVisible = true;
                        vm.IsSpoilerWarningVisible = false;
                        vm.IsChatFullVisible = false;
                        vm.IsTimeExpiredVisible = false;
                        vm.IsSenderChatFullVisible = false;
                        break;
                    case 2: //sender chat is full
                        vm.IsSpoilerWarningVisible = false;
                        vm.IsChatFullVisible = false;
                        vm.IsTimeExpiredVisible = false;
                        vm.IsSenderChatFullVisible = true;
                        vm.IsSenderTimeExpiredVisible = false;

                        break;
                    case 3: //other users chat time is expired
                        vm.IsSpoilerWarningVisible = false;
                        vm.IsChatFullVisible = false;
                        vm.IsTimeExpiredVisible = true;
                        vm.IsSenderChatFullVisible = false;
                        vm.IsSenderTimeExpiredVisible = false;
                        break;
                    case 4: //other users chat is full
                        vm.IsSpoilerWarningVisible = false;
                        vm.IsChatFullVisible = true;
                        vm.IsTimeExpiredVisible = false;
                        vm.IsSenderChatFullVisible = false;
                        vm.IsSenderTimeExpiredVisible = false;
                        break;
                    case 5: //Spoiler warning
                        vm.IsSpoilerWarningVisible = true;
                        vm.IsChatFullVisible = false;
                        vm.IsTimeExpiredVisible = false;
                        vm.IsSenderChatFullVisible = false;
                        vm.IsSenderTimeExpiredVisible = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("OnAppearing", ex);
            }
        }

        /// <summary>
        /// Every path returns true, so the platform's default back handling is always suppressed,
        /// even after an exception.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                //When the page was opened from a notification, go to the notification list instead of popping
                if (CommonUtils.IsNotificationClick)
                {
                    // The flag is reset before the page swap, so the redirect happens only once
                    // per notification click.
                    CommonUtils.IsNotificationClick = false;
                    Application.Current.MainPage = new NotificationPage();
                    return true;
                }
                // The pop is started without being awaited, so the method returns true right away.
                Application.Current.MainPage.Navigation.PopAsync().ConfigureAwait(true);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("OnBackButtonPressed", ex);
                // The exception is only logged, and the back press still counts as handled.
                return true;
            }
        }
    }
}
