/*
 * Shows a deck of prompts from seriesPromptVM in the carousel SwipeView1 and keeps each card's
 * comment and spot counters current from a SignalR hub callback and a MessagingCenter
 * "UpdateCounter" message. When opened from a notification or after a prompt is created, it jumps
 * to that prompt after a 500 ms delay. Carousel events feed back into the view model: each item
 * change calls SwipePromptCommandFunc and may snap to the last card, and drags at either end call
 * RightArrowClicked or LeftArrowClicked. Static CommonUtils flags carry drag and navigation state
 * between this page, the view model and the back-button handling. On Android a separate indicator
 * scroller is moved 15 units per swipe to follow the carousel.
 */
namespace Braveno.Views
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Braveno.AppLog;
    using Braveno.Helper;
    using Braveno.Interfaces;
    using Braveno.Models;
    using Braveno.Services.ServicesChat;
    using Braveno.Utility;
    using Braveno.ViewModel;

    using Microsoft.AspNetCore.SignalR.Client;

    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// SeriesPromptPage.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeriesPromptPage : ContentPage
    {
        private int indicatorScrollDecreaseValue;
        /// <summary>
        /// Stored horizontal offset of indicatorScrolll on Android; it changes by 15 per swipe and
        /// is reset to 0 when the carousel lands on its first card.
        /// </summary>
        private int indicatorScrollIncreaseValue;
        private int scrollPreviousIndexValue;
        private int scrollCurrentIndexValue;
        private bool scrollInidcator;

        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesPromptPage" /> class.
        /// </summary>
        public SeriesPromptPage()
        {
            this.InitializeComponent();
            try
            {
                // Prompt data is loaded into the view model before the carousel's ItemsSource is
                // bound to its Prompts collection.
                this.seriesPromptVM.GetPromptData();
                this.seriesPromptVM.PromptRecord();

                this.SwipeView1.ItemsSource = this.seriesPromptVM.Prompts;
                // The connection check runs on a task that is not awaited, so the constructor goes
                // on to register handlers on the same hubConnection while any reconnect is still
                // in progress.
                Task.Run(async () =>
                {
                    if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.DisconnectedText)
                    {
                        await ServiceChat.Instance.Connect().ConfigureAwait(false);
                    }
                });

                // The hub sends a counter and a prompt id as a string, which is parsed with
                // Convert.ToInt32. For example, counter 3 for prompt "12" sets that card's
                // CommentText to ViewText + 3 + commentsText. If prompt 12 is also the selected
                // prompt, the view model's CommentText is set the same way. Ids not found in the
                // deck are ignored.
                ServiceChat.Instance.hubConnection.On<int, string>(AppResource.UpdateCommentCounterText, (counter, promptId) =>
                {
                    var prompt = this.seriesPromptVM.Prompts.Where(x => x.Id == Convert.ToInt32(promptId)).FirstOrDefault();
                    if (prompt != null)
                    {
                        if (Convert.ToInt32(promptId) > 0)
                        {
                            prompt.CommentText = AppResource.ViewText + counter + AppResource.commentsText;
                        }

                        if (CommonUtils.SelectedPromptData.Id == Convert.ToInt32(promptId))
                        {
                            this.seriesPromptVM.CommentText = AppResource.ViewText + counter + AppResource.commentsText;
                        }
                    }
                });

                // Any earlier UpdateCounter subscription for this page is removed before one is
                // added, so this instance reacts at most once per message.
                MessagingCenter.Unsubscribe<SeriesPromptViewModel>(this, "UpdateCounter");

                MessagingCenter.Subscribe<SeriesPromptViewModel>(this, "UpdateCounter", (sender) =>
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // The sender is not used; the card to update is chosen by
                        // CommonUtils.PromptIdChange. The change runs on the main thread because
                        // it alters a bound model.
                        var prompt = this.seriesPromptVM.Prompts.Where(x => x.Id == CommonUtils.PromptIdChange).FirstOrDefault();

                        if (prompt != null)
                        {
                            CommonUtils.IsTimerStarted = true;
                            // Spots left are 5 minus the room count; for example, a RoomCount of 2
                            // gives 3 spots.
                            prompt.SpotsLeft = 5 - CommonUtils.RoomCount;
                        }
                    });
                });

                // On iOS the target index is read now and the carousel Position is set after 500
                // ms on the main thread. Elsewhere the item is looked up after the delay and
                // passed to ScrollTo.
                if (CommonUtils.IsNotificationClick)
                {
                    if (Device.RuntimePlatform == "iOS")
                    {
                        // If the notified prompt is not in the deck, no jump is made.
                        var positionTemp = this.seriesPromptVM.Prompts.Where(x => x.Id == CommonUtils.SwipedPromptDeatils.Id).FirstOrDefault()?.PromptTempId;
                        Task.Delay(500).ContinueWith((_) =>
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                if (positionTemp != null)
                                {
                                    // PromptTempId is treated as one-based: a PromptTempId of 4
                                    // sets Position 3.
                                    this.SwipeView1.Position = positionTemp.Value - 1;
                                }
                            });
                        }, TaskScheduler.FromCurrentSynchronizationContext()).ConfigureAwait(false);
                    }
                    else
                    {
                        Task.Delay(500).ContinueWith((_) =>
                            {
                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    var item = this.seriesPromptVM.Prompts.Where(x => x.Id == CommonUtils.SwipedPromptDeatils.Id).FirstOrDefault();
                                    this.SwipeView1.ScrollTo(item);
                                });
                            });
                    }
                }

                // A value of 1 means the deck was opened after creating a prompt, so the same
                // delayed jump targets CreatedPromptId instead of the notified prompt.
                if (CommonUtils.NevigatePromptDeck == 1)
                {
                    if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                    {
                        var positionTemp = this.seriesPromptVM.Prompts.Where(x => x.Id == CommonUtils.CreatedPromptId).FirstOrDefault()?.PromptTempId;
                        Task.Delay(500).ContinueWith((_) =>
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                if (positionTemp != null)
                                {
                                    this.SwipeView1.Position = positionTemp.Value - 1;
                                }
                            });
                        }, TaskScheduler.FromCurrentSynchronizationContext()).ConfigureAwait(false);
                    }
                    else
                    {
                        Task.Delay(500).ContinueWith((_) =>
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                var item = this.seriesPromptVM.Prompts.Where(x => x.Id == CommonUtils.CreatedPromptId).FirstOrDefault();
                                this.SwipeView1.ScrollTo(item);
                            });
                        });
                    }
                }
            }
            catch (Exception e)
            {
                // An exception here is only logged, and the page keeps whatever setup ran before
                // the failing step.
                LogManager.Savelog("SeriesPromptPage", e);
            }
        }

        /// <summary>
        /// OnAppearing.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // On iOS only, the status bar is shown and switched to the light theme through a
                // platform service on the main thread.
                if (Device.RuntimePlatform == "iOS")
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        var statusBarStyleManager = DependencyService.Get<IStatusBarStyleManager>();
                        statusBarStyleManager.ShowStatusBar();
                        statusBarStyleManager.SetLightTheme();
                    });
                }
            }
            catch (Exception e)
            {
                LogManager.Savelog("OnAppearing", e);
            }
        }

        /// <summary>
        /// OnBackButtonPressed.
        /// </summary>
        /// <returns>Returns.</returns>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                // When the deck was reached through a create-prompt or deep-link flow (1 or 2),
                // Back rebuilds the root at ShowsPage instead of popping. Returning true marks the
                // key as handled.
                if (CommonUtils.NevigatePromptDeck == 2 || CommonUtils.NevigatePromptDeck == 1)
                {
                    CommonUtils.NevigatePromptDeck = 0;
                    CommonUtils.HitAPI = true;
                    Application.Current.MainPage = new NavigationPage(new ShowsPage());
                    return true;
                }

                // Before the ordinary pop, StopService is raised and both end-drag flags are
                // cleared, so end-of-deck detection starts unarmed the next time the deck is used.
                CommonUtils.StopService = true;
                CommonUtils.IsLastItemDragged = false;
                CommonUtils.IsFirstItemDragged = false;

                return base.OnBackButtonPressed();
            }
            catch (Exception)
            {
                // Any failure falls back to the default back behaviour.
                return base.OnBackButtonPressed();
            }
        }

        /// <summary>
        /// Gets or sets Previous Value.
        /// </summary>
        private int Previous { get; set; }

        /// <summary>
        /// Gets or sets current Index Value.
        /// </summary>
        private int Current { get; set; }

        /// <summary>
        /// SwipeView1_CurrentItemChanged.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">e.</param>
        private async void SwipeView1_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            try
            {
                var data = e.CurrentItem;
                var dataPrevious = e.PreviousItem;
                // The view model handles the newly shown card first; the scroll adjustments below
                // depend on the flags and position that this call leaves behind.
                await this.seriesPromptVM.SwipePromptCommandFunc(data);

                // isScrollWork is a one-shot request from the view model to snap to the last card.
                // It is cleared before the snap, so the item change that the snap causes does not
                // repeat it.
                if (this.seriesPromptVM.isScrollWork && this.seriesPromptVM.Prompts.Count != 0)
                {
                    this.seriesPromptVM.isScrollWork = false;

                    if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                    {
                        await Task.Delay(500).ContinueWith((_) =>
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                this.SwipeView1.Position = this.seriesPromptVM.Prompts.Count - 1;
                            });
                        }, TaskScheduler.FromCurrentSynchronizationContext()).ConfigureAwait(false);
                    }
                    else
                    {
                        // On Android the indicator is reset to its start without animation, and
                        // the carousel scrolls with animation to the last index.
                        this.indicatorScrolll.ScrollToAsync(0, 0, false);
                        this.SwipeView1.ScrollTo(this.seriesPromptVM.Prompts.Count - 1, -1, ScrollToPosition.MakeVisible, true);
                    }
                }

                // When the view model's position is the second-to-last index (for example 8 of 10
                // prompts), the method returns before the indicator update and without clearing
                // IsLastItemDragged.
                if (this.seriesPromptVM.CarouselPosition == this.seriesPromptVM.Prompts.Count - 2)
                {
                    return;
                }
                else
                {
                    var tempdata = data as PromptsModel;
                    var tempdataPrevious = dataPrevious as PromptsModel;
                    // IndexOf gives -1 for an item that is not in the deck.
                    var scrollValue = this.seriesPromptVM.Prompts.IndexOf(tempdata);
                    var scrollValuePrevious = this.seriesPromptVM.Prompts.IndexOf(tempdataPrevious);
                    if (Xamarin.Forms.Device.RuntimePlatform == "Android")
                    {
                        // From index 1 upward the indicator moves 15 left if the previous index
                        // was higher, otherwise 15 right; for example, going from index 2 to 3
                        // takes the offset from 30 to 45. Landing on index 0 only resets the
                        // stored offset, without scrolling. ScrollToAsync is not awaited.
                        if (scrollValue >= 1)
                        {
                            if (scrollValuePrevious > scrollValue)
                            {
                                this.indicatorScrollIncreaseValue -= 15;
                                this.indicatorScrolll.ScrollToAsync(this.indicatorScrollIncreaseValue, 0, true);
                            }
                            else
                            {
                                this.indicatorScrollIncreaseValue += 15;
                                this.indicatorScrolll.ScrollToAsync(this.indicatorScrollIncreaseValue, 0, true);
                            }
                        }
                        else
                        {
                            this.indicatorScrollIncreaseValue = 0;
                        }
                    }
                }

                // Cleared after every handled item change except the second-to-last early return,
                // so a later drag at the end must re-arm it through PropertyChanged.
                CommonUtils.IsLastItemDragged = false;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SeriesPromptPage", ex);
            }
        }

        /// <summary>
        /// Property Changed.
        /// </summary>
        /// <param name="sender">object.</param>
        /// <param name="e">Property Changed Event Args.</param>
        private void SwipeView1_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // PropertyChanged fires for every carousel property; only IsDragging changes at
                // either end of the deck trigger navigation.
                var carousalSwipe = sender as Xamarin.Forms.CarouselView;
                // At the last card with one view visible, an IsDragging change while
                // IsLastItemDragged is already armed is read as a drag past the end, and
                // RightArrowClicked is called. Both flags are cleared so it fires once. Any other
                // property change arms both flags, so triggering needs an earlier event to arm it
                // first.
                if (e.PropertyName == AppResource.IsDraggingText && this.seriesPromptVM.CarouselPosition == this.seriesPromptVM.Prompts.Count - 1 && CommonUtils.IsLastItemDragged && carousalSwipe.VisibleViews.Count == 1)
                {
                    CommonUtils.IsLastItemDragged = false;
                    this.seriesPromptVM.RightArrowClicked();
                    CommonUtils.IsFirstItemDragged = false;
                }
                else
                {
                    CommonUtils.IsFirstItemDragged = true;
                    CommonUtils.IsLastItemDragged = true;
                }

                // At the first card, LeftArrowClicked runs when dragging has just stopped with one
                // view visible. IsFirstItemDragged is always true here unless the right-end branch
                // above just fired and cleared it.
                if (e.PropertyName == AppResource.IsDraggingText && this.seriesPromptVM.CarouselPosition == 0 && carousalSwipe.VisibleViews.Count == 1 && carousalSwipe.IsDragging == false && CommonUtils.IsFirstItemDragged)
                {
                    CommonUtils.IsFirstItemDragged = false;
                    this.seriesPromptVM.LeftArrowClicked();
                    CommonUtils.IsLastItemDragged = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SeriesPromptPage", ex);
            }
        }
    }
}
