/*
 * Shows another user's profile, reloading it from the view model whenever the page appears, and
 * overrides back navigation. When the page was opened from a notification, back replaces the app's
 * root page with a new navigation stack instead of popping, and clears the notification flags so
 * later back presses take the default path.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Braveno.Constants;
using Braveno.Utility;
using Braveno.ViewModel;
using Braveno.AppLog;

namespace Braveno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherUserProfilePage : ContentPage
    {
        public OtherUserProfilePage()
        {
            InitializeComponent();
            // Templates are assigned after InitializeComponent, which creates the named elements
            // watchList and genreGraph.
            watchList.ItemTemplate = new DataTemplate(CreatePosterItem);
            BindableLayout.SetItemTemplate(genreGraph, new DataTemplate(CreateShowStatItem));
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsBusy = true;
            // Runs on every appearance, so returning to this page fetches the profile again.
            vm.GetUserProfileData();
            IsBusy = false;
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Both flags set means the page came from the notification page, so back rebuilds
                // the root on NotificationPage; returning true stops the default pop.
                if (CommonUtils.IsNotificationClickFromNotificationPage && CommonUtils.IsNotificationClick)
                {
                    Preferences.Set(bravenoKeys.notificationPage, 1);
                    
                    CommonUtils.IsNotificationClick = false;
                    CommonUtils.IsNotificationClickFromNotificationPage = false;

                    Application.Current.MainPage = new NavigationPage(new NotificationPage());
                    return true;
                }
                else if(CommonUtils.IsNotificationClick && !CommonUtils.IsNotificationClickFromNotificationPage)
                {
                    Preferences.Set(bravenoKeys.notificationPage, 3);
                    CommonUtils.IsNotificationClick = false;
                    Application.Current.MainPage = new NavigationPage(new FriendPage());
                    return true;
                }
                else
                {
                    // Ordinary back: HitAPI is set before the default pop.
                    CommonUtils.HitAPI = true;
                    return base.OnBackButtonPressed();
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(OnBackButtonPressed), ex);
                return base.OnBackButtonPressed();
            }
        }
    }
}
