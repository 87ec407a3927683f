/*
 * Builds the profile screen entirely in code: a scrolling column (header with initials, personal
 * details, watchlist, invite banner, genre graphs, settings and logout rows) above a bottom tab
 * bar. A busy overlay and two bottom-sheet confirmation popups share the same root grid cell.
 * Every dynamic value and every tap is bound by path string against the ProfileViewModel set as
 * BindingContext. Small static helpers build the repeated spans, tap bindings and popup pieces.
 */
using System;
using Braveno.Controls;
using Braveno.Helper;
using Braveno.ViewModel;
using Braveno.Views.PartialViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ProfileSection
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProfilePage : ContentPage
	{
        private ProfileViewModel vm;

		public ProfilePage()
		{
			InitializeComponent();
            // This instance replaces the one InitializeComponent created; because every binding is
            // by path, assigning BindingContext afterwards rebinds the whole tree to it.
            vm = new ProfileViewModel();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = vm;            
        }
        private void listView_ItemTapped(object sender, EventArgs e)
        {
            // The hard cast throws InvalidCastException for any sender that is not a
            // CollectionView; clearing SelectedItem keeps the tapped item from staying
            // highlighted.
            var list = (CollectionView)sender;
            list.SelectedItem = null;
        }

        /// <summary>
        /// Order of rootGrid.Children.Add decides stacking: the loader draws over the page, and the
        /// logout and delete popups draw over the loader, with the delete popup topmost.
        /// </summary>
        private void InitializeComponent()
        {
            var darkTextColor = Color.FromHex("#241F21");
            var accentColor = Color.FromHex("#15D0ED");
            var dividerColor = Color.FromHex("#E9E9E9");

            vm = new ProfileViewModel();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = vm;

            var rootGrid = new Grid { BackgroundColor = Color.White, RowSpacing = 0, ColumnSpacing = 0 };

            var pageGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = PlatformStar(88, 90) },
                    new RowDefinition { Height = PlatformStar(13, 10) }
                }
            };
            Grid.SetRow(pageGrid, 0);

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0, 58, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never
            };
            Grid.SetRow(scrollView, 0);

            var contentGrid = new Grid();
            for (int i = 0; i < 8; i++)
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header with initials and edit link
            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                },
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            Grid.SetRow(headerGrid, 0);

            var profileImage = new Image
            {
                Source = "ProfileEllipse",
                HeightRequest = 50,
                Margin = new Thickness(40, 0, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(profileImage, 1);
            headerGrid.Children.Add(profileImage);

            var initialsLabel = new Label
            {
                TextColor = Color.White,
                Margin = new Thickness(40, 0, 0, 0),
                TextTransform = TextTransform.Uppercase,
                FontSize = 32,
                FontFamily = "MontserratAlternatesExtraBold800",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            initialsLabel.SetBinding(Label.TextProperty, "InitialName");
            Grid.SetColumn(initialsLabel, 1);
            headerGrid.Children.Add(initialsLabel);

            var editProfileLabel = new Label
            {
                Text = AppResource.EditText,
                Margin = new Thickness(0, 0, 16, 0),
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = 13,
                TextColor = accentColor,
                FontFamily = "WorkSansSemiBold600"
            };
            Grid.SetColumn(editProfileLabel, 2);
            AddTapCommand(editProfileLabel, "EditProfileInfoCommand");
            headerGrid.Children.Add(editProfileLabel);
            contentGrid.Children.Add(headerGrid);

            // Screen name and personal details
            var nameGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                RowSpacing = 0
            };
            Grid.SetRow(nameGrid, 1);

            var screenNameLabel = new GradientLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = 32,
                FontFamily = "MontserratAlternatesExtraBold800",
                TextColor = Color.FromHex("#FF4262")
            };
            Grid.SetRow(screenNameLabel, 0);
            screenNameLabel.SetBinding(Label.TextProperty, "ScreenName");
            screenNameLabel.SetValue(GradientLabel.TextColor1Property, Color.FromHex("#FF4859"));
            screenNameLabel.SetValue(GradientLabel.TextColor2Property, Color.FromHex("#FF9000"));
            nameGrid.Children.Add(screenNameLabel);

            var detailsText = new FormattedString();
            detailsText.Spans.Add(CreateSpan(AppResource.AgeWithColenText, "WorkSansSemiBold600", darkTextColor));
            detailsText.Spans.Add(CreateBoundSpan("AverageAge", "WorkSansRegular400", darkTextColor));
            detailsText.Spans.Add(CreateSpan(" | ", "WorkSansRegular400", dividerColor));
            detailsText.Spans.Add(CreateSpan(AppResource.GenderWithColenText, "WorkSansSemiBold600", darkTextColor));
            detailsText.Spans.Add(CreateBoundSpan("Gender", "WorkSansRegular400", darkTextColor));
            detailsText.Spans.Add(new Span { Text = "\n" });
            detailsText.Spans.Add(CreateBoundSpan("LocationText", "WorkSansSemiBold600", darkTextColor));
            detailsText.Spans.Add(CreateBoundSpan("Location", "WorkSansRegular400", darkTextColor));
            detailsText.Spans.Add(CreateSpan(" | ", "WorkSansRegular400", dividerColor));
            detailsText.Spans.Add(CreateSpan(AppResource.SignWithColenText, "WorkSansSemiBold600", darkTextColor));
            detailsText.Spans.Add(CreateBoundSpan("ZodiacSign", "WorkSansRegular400", darkTextColor));

            var detailsLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 8, 0, 0),
                FormattedText = detailsText
            };
            Grid.SetRow(detailsLabel, 1);
            nameGrid.Children.Add(detailsLabel);
            contentGrid.Children.Add(nameGrid);

            // Watchlist title
            var watchlistHeaderGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                },
                RowSpacing = 0,
                Margin = new Thickness(16, 30, 0, 0)
            };
            Grid.SetRow(watchlistHeaderGrid, 2);

            var watchlistTitleLabel = new Label
            {
                Text = AppResource.YourWatchlistText,
                FontFamily = "MontserratAlternatesExtraBold800",
                FontSize = 16,
                Margin = new Thickness(8, 0, 0, 0),
                TextColor = darkTextColor,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(watchlistTitleLabel, 0);
            watchlistHeaderGrid.Children.Add(watchlistTitleLabel);

            var editWatchlistLabel = new Label
            {
                Text = AppResource.EditText,
                Margin = new Thickness(0, 0, 16, 0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = 13,
                TextColor = accentColor,
                FontFamily = "WorkSansSemiBold600"
            };
            Grid.SetColumn(editWatchlistLabel, 2);
            AddTapCommand(editWatchlistLabel, "EditWatchListCommand");
            watchlistHeaderGrid.Children.Add(editWatchlistLabel);
            contentGrid.Children.Add(watchlistHeaderGrid);

            // Watchlist items
            var watchlistLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(16, 5, 0, 20)
            };
            Grid.SetRow(watchlistLayout, 3);

            var watchlistView = new CollectionView
            {
                HeightRequest = 156,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepScrollOffset,
                Margin = new Thickness(0),
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { Span = 1 },
                ItemTemplate = new DataTemplate(new WatchlistItemTemplate { root = this }.LoadDataTemplate)
            };
            Grid.SetRow(watchlistView, 1);
            watchlistView.SetBinding(ItemsView.ItemsSourceProperty, "YourWatchlistData", BindingMode.TwoWay);
            watchlistLayout.Children.Add(watchlistView);
            contentGrid.Children.Add(watchlistLayout);

            // Invite banner
            var inviteLayout = new StackLayout { Margin = new Thickness(16, 0, 16, 25) };
            Grid.SetRow(inviteLayout, 4);
            var inviteBanner = new Image { Source = "InviteUserbanner.png", HeightRequest = 59 };
            AddTapCommand(inviteBanner, "InviteNewUserCommand");
            inviteLayout.Children.Add(inviteBanner);
            contentGrid.Children.Add(inviteLayout);

            // Top genres title
            var genresHeaderGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                },
                RowSpacing = 0,
                Margin = new Thickness(15, 0, 0, 10)
            };
            Grid.SetRow(genresHeaderGrid, 5);

            var genresTitleLabel = new Label
            {
                Text = AppResource.YourTopGenresText,
                FontFamily = "MontserratAlternatesExtraBold800",
                FontSize = 16,
                Margin = new Thickness(16, 0, 0, 10),
                TextColor = darkTextColor,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(genresTitleLabel, 0);
            genresHeaderGrid.Children.Add(genresTitleLabel);
            contentGrid.Children.Add(genresHeaderGrid);

            // Top genres graphs
            var genresGrid = new Grid
            {
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            for (int i = 0; i < 5; i++)
                genresGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetRow(genresGrid, 6);

            var genresLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            Grid.SetRow(genresLayout, 1);
            genresLayout.SetBinding(BindableLayout.ItemsSourceProperty, "ProfileGraphList", BindingMode.TwoWay);
            genresLayout.SetBinding(VisualElement.HeightRequestProperty, "CollectionViewHeight");
            BindableLayout.SetItemTemplate(genresLayout, new DataTemplate(new GenreGraphItemTemplate { root = this }.LoadDataTemplate));
            genresGrid.Children.Add(genresLayout);
            contentGrid.Children.Add(genresGrid);

            // Settings and logout rows
            var optionsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 25, 0, 0),
                Spacing = 0
            };
            Grid.SetRow(optionsLayout, 7);

            optionsLayout.Children.Add(new BoxView { HeightRequest = 1, BackgroundColor = dividerColor });

            var settingsGrid = new Grid
            {
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(16, 0, 16, 1),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(7.1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2.9, GridUnitType.Star) }
                },
                BackgroundColor = Color.Transparent
            };
            AddTapCommand(settingsGrid, "SettingOptionCommand");

            var settingsLayout = new StackLayout
            {
                Spacing = 16,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(settingsLayout, 0);
            settingsLayout.Children.Add(new Image { Source = "SettingIcon", HeightRequest = 25 });
            settingsLayout.Children.Add(new Label
            {
                Text = AppResource.SettingsText,
                FontSize = 17,
                FontFamily = "WorkSansRegular400",
                VerticalTextAlignment = TextAlignment.Center
            });
            settingsGrid.Children.Add(settingsLayout);

            var settingsArrow = new Image
            {
                Source = "Vector.png",
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(settingsArrow, 2);
            settingsGrid.Children.Add(settingsArrow);
            optionsLayout.Children.Add(settingsGrid);

            optionsLayout.Children.Add(new BoxView { HeightRequest = 1, BackgroundColor = dividerColor });

            var logoutGrid = new Grid
            {
                HeightRequest = 40,
                Margin = new Thickness(16, 10, 16, 10),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                },
                BackgroundColor = Color.Transparent
            };
            AddTapCommand(logoutGrid, "LogoutTapCommand");

            var logoutLayout = new StackLayout
            {
                Spacing = 16,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(logoutLayout, 0);
            logoutLayout.Children.Add(new Image
            {
                Source = "LeaveIcon",
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.StartAndExpand
            });
            logoutLayout.Children.Add(new Label
            {
                Text = AppResource.LogOutText,
                FontSize = 17,
                FontFamily = "WorkSansRegular400"
            });
            logoutGrid.Children.Add(logoutLayout);
            optionsLayout.Children.Add(logoutGrid);
            contentGrid.Children.Add(optionsLayout);

            scrollView.Content = contentGrid;
            pageGrid.Children.Add(scrollView);

            // Bottom tab bar
            var tabBarGrid = new Grid
            {
                IsVisible = true,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(tabBarGrid, 1);
            tabBarGrid.Children.Add(new CustomTabbedPage());
            pageGrid.Children.Add(tabBarGrid);
            rootGrid.Children.Add(pageGrid);

            // Busy indicator
            var loaderGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(loaderGrid, 0);
            loaderGrid.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            loaderGrid.Children.Add(new CustomLoader());
            rootGrid.Children.Add(loaderGrid);

            // Logout confirmation popup
            var logoutPopupGrid = CreatePopupGrid("IsLogoutVisible", "CloseLogoutPopUpCommand");
            var logoutPopupLayout = new StackLayout();
            logoutPopupLayout.Children.Add(CreatePopupHandle("CloseLogoutPopUpCommand", darkTextColor));

            var logoutMessageLayout = new StackLayout { Margin = new Thickness(0, 0, 0, 10) };
            logoutMessageLayout.Children.Add(CreatePopupMessage(AppResource.AreYouSureYouWantToLogoutText, darkTextColor));

            var logoutButtonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            logoutButtonsLayout.Children.Add(CreatePopupButton("CancelButtonIcon", new Thickness(10, 0, 0, 0), "CloseLogoutPopUpCommand"));
            logoutButtonsLayout.Children.Add(CreatePopupButton("YesLogoutButton", new Thickness(0, 0, 10, 0), "SignOutCommand"));
            logoutMessageLayout.Children.Add(logoutButtonsLayout);

            var logoutMessageFrame = new Frame
            {
                HasShadow = false,
                BackgroundColor = (Color)Application.Current.Resources["WhiteColor"],
                Content = logoutMessageLayout
            };
            logoutPopupLayout.Children.Add(logoutMessageFrame);

            var logoutPopupFrame = CreatePopupFrame();
            logoutPopupFrame.Content = logoutPopupLayout;
            logoutPopupGrid.Children.Add(logoutPopupFrame);
            rootGrid.Children.Add(logoutPopupGrid);

            // Delete account confirmation popup
            var deletePopupGrid = CreatePopupGrid("IsDeleteVisible", "CloseDeletePopUpCommand");
            var deletePopupLayout = new StackLayout();
            deletePopupLayout.Children.Add(CreatePopupHandle("CloseDeletePopUpCommand", darkTextColor));

            var deleteMessageLayout = new StackLayout { Margin = new Thickness(0, 0, 0, 10) };
            deleteMessageLayout.Children.Add(CreatePopupMessage(AppResource.AreYouSureYouWantToDeleteAccountText, darkTextColor));

            var deleteButtonsLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var deleteButtonsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                }
            };

            var cancelDeleteButton = CreatePopupButton("CancelButtonIcon", new Thickness(10, 0, 0, 0), "CloseDeletePopUpCommand");
            Grid.SetColumn(cancelDeleteButton, 0);
            deleteButtonsGrid.Children.Add(cancelDeleteButton);

            var confirmDeleteButton = CreatePopupButton("Rectangle", new Thickness(0, 0, 10, 0), "DeleteAccountCommand");
            Grid.SetColumn(confirmDeleteButton, 1);
            deleteButtonsGrid.Children.Add(confirmDeleteButton);

            var deleteLabel = new Label
            {
                Margin = new Thickness(0),
                Text = AppResource.DeleteText,
                TextColor = Color.White,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(deleteLabel, 1);
            deleteButtonsGrid.Children.Add(deleteLabel);
            deleteButtonsLayout.Children.Add(deleteButtonsGrid);
            deleteMessageLayout.Children.Add(deleteButtonsLayout);

            var deleteMessageFrame = new Frame
            {
                HasShadow = false,
                BackgroundColor = (Color)Application.Current.Resources["WhiteColor"],
                Content = deleteMessageLayout
            };
            deletePopupLayout.Children.Add(deleteMessageFrame);

            var deletePopupFrame = CreatePopupFrame();
            deletePopupFrame.Content = deletePopupLayout;
            deletePopupGrid.Children.Add(deletePopupFrame);
            rootGrid.Children.Add(deletePopupGrid);

            Content = rootGrid;
        }

        private static GridLength PlatformStar(double iOSValue, double androidValue)
        {
            // On iOS the page rows split 88:13 and on Android 90:10; any other platform gets a
            // default GridLength instead of a star share.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return new GridLength(iOSValue, GridUnitType.Star);
                case Device.Android:
                    return new GridLength(androidValue, GridUnitType.Star);
                default:
                    return default(GridLength);
            }
        }

        private static void AddTapCommand(View view, string commandPath)
        {
            // The command path resolves against the inherited BindingContext, so it must match a
            // view-model property; an unmatched path leaves the tap doing nothing.
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            view.GestureRecognizers.Add(tap);
        }

        private static Span CreateSpan(string text, string fontFamily, Color textColor)
        {
            return new Span { Text = text, FontFamily = fontFamily, FontSize = 14, TextColor = textColor };
        }

        private static Span CreateBoundSpan(string path, string fontFamily, Color textColor)
        {
            // Uses the same size 14 as CreateSpan so bound and literal segments of one line render
            // alike.
            var span = new Span { FontFamily = fontFamily, FontSize = 14, TextColor = textColor };
            span.SetBinding(Span.TextProperty, path);
            return span;
        }

        private static Grid CreatePopupGrid(string visibilityPath, string closeCommandPath)
        {
            var popupGrid = new Grid();
            popupGrid.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            Grid.SetRow(popupGrid, 0);
            AbsoluteLayout.SetLayoutBounds(popupGrid, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(popupGrid, AbsoluteLayoutFlags.All);

            // The translucent overlay fills the popup grid, so a tap anywhere outside the sheet
            // runs the close command.
            var overlay = new Grid
            {
                Opacity = 0.7,
                BackgroundColor = (Color)Application.Current.Resources["DarkestGrayColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AddTapCommand(overlay, closeCommandPath);
            popupGrid.Children.Add(overlay);
            return popupGrid;
        }

        private static CustomFrame CreatePopupFrame()
        {
            // VerticalOptions End pins the sheet to the bottom of the popup grid, on top of the
            // overlay added before it.
            var popupFrame = new CustomFrame
            {
                HasShadow = true,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.End
            };
            popupFrame.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(20));
            return popupFrame;
        }

        private static CustomFrame CreatePopupHandle(string closeCommandPath, Color handleColor)
        {
            var handleFrame = new CustomFrame
            {
                BorderColor = Color.Transparent,
                BackgroundColor = Color.White
            };
            handleFrame.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(25, 25, 0, 0));

            var handleLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -10, 0, 0),
                Spacing = 0
            };
            // The 140 side margins make the handle's width the container width minus 280, for
            // example 95 on a 375-wide sheet; tapping it also closes the popup.
            var handle = new BoxView
            {
                HeightRequest = 5,
                Opacity = 0.2,
                CornerRadius = new CornerRadius(5),
                Margin = new Thickness(140, 0, 140, 0),
                BackgroundColor = handleColor
            };
            AddTapCommand(handle, closeCommandPath);
            handleLayout.Children.Add(handle);
            handleFrame.Content = handleLayout;
            return handleFrame;
        }

        private static Label CreatePopupMessage(string text, Color textColor)
        {
            return new Label
            {
                Text = text,
                Margin = new Thickness(0, 0, 0, 16),
                TextColor = textColor,
                FontFamily = "WorkSansRegular400",
                FontSize = 16,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
        }

        private static ImageButton CreatePopupButton(string source, Thickness margin, string commandPath)
        {
            var button = new ImageButton
            {
                Source = source,
                CornerRadius = 22,
                Margin = margin,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 50
            };
            // The command binds by path, the same way AddTapCommand binds its tap gestures.
            button.SetBinding(ImageButton.CommandProperty, commandPath);
            return button;
        }
    }
}
