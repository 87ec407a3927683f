/*
 * Lists the stored notifications addressed to the current user and handles taps and back presses.
 * The list reloads on every OnAppearing, so coming back to the page picks up read marks saved by a
 * tap. A tap works through shared static state: it writes the notification's type and PromptRoomId
 * into CommonUtils and only then calls ProcessNotification, so those writes must come first. Back,
 * from the on-screen control or the hardware key, stores a FromPageText preference and replaces
 * the whole main page with ShowsPage.
 */
using System;
using System.Linq;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Models;
using Braveno.Utility;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    /// <summary>
    /// The notifications kept in App.Database for the signed-in user, newest first. A tap opens
    /// what the notification is about through NotificationProcess, as a tap on the phone's
    /// notification does, and marks it read.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage
    {
        public NotificationPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                string userId = CommonUtils.UserDetails.UserId.ToString();
                var notifications = await App.Database.GetNotificationAsync().ConfigureAwait(true);
                // Entries whose UserIDs is null are dropped before IsUserInIds sees them; if
                // anything here throws, the catch only logs, so the list keeps its earlier
                // ItemsSource.
                notificationList.ItemsSource = notifications.Where(x => x.UserIDs != null && CommonUtils.IsUserInIds(x.UserIDs, userId)).OrderByDescending(x => x.TimeOfNotification).ToList();
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(OnAppearing), ex);
            }
        }

        private async void notificationList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var notification = e.Item as NotificationDataModel;
                await App.Database.UpdateNotificationAsync(notification.ID).ConfigureAwait(true);
                CommonUtils.IsNotificationClick = true;
                CommonUtils.IsNotificationClickFromNotificationPage = true;
                CommonUtils.NotificationTypeId = notification.NotificationId;
                CommonUtils.PromptAndRoomId = notification.PromptRoomId;
                new NotificationProcess().ProcessNotification();
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(notificationList_ItemTapped), ex);
            }
        }

        private void Back_Tapped(object sender, EventArgs e)
        {
            Preferences.Set(AppResource.FromPageText, 1);
            // Setting MainPage to a new NavigationPage throws away the current navigation stack,
            // so this page cannot be returned to by popping.
            Application.Current.MainPage = new NavigationPage(new ShowsPage());
        }

        protected override bool OnBackButtonPressed()
        {
            Back_Tapped(this, EventArgs.Empty);
            // Returning true marks the press as handled, so Forms does not also pop or close the
            // page.
            return true;
        }
    }
}
