/*
 * Builds the season and episode picker page in code. Every binding, list and bottom-sheet popup
 * resolves against one PromptSectionViewModel, and each popup shows only while its visibility flag
 * is true.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using Braveno.Controls;
using Braveno.Helper;
using Braveno.ViewModel;

namespace Braveno.Views.PromptSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectSeasonAndEpisodeToCreatePromptPage : ContentPage
    {
        /// <summary>
        /// These are static, so constructing another page replaces these shared references for all
        /// instances.
        /// </summary>
        public static PromptSectionViewModel vm { get; set; }
        public static ListView seasonList { get; set; }
        public static ListView epiosdeList { get; set; }
        public SelectSeasonAndEpisodeToCreatePromptPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            GridLength Star(double value) => new GridLength(value, GridUnitType.Star);

            Color ResourceColor(string key) => (Color)Application.Current.Resources[key];

            void AddTapCommand(View view, string commandPath)
            {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
                view.GestureRecognizers.Add(tap);
            }

            LinearGradientBrush CreateGradient(string firstColorPath, string secondColorPath)
            {
                var firstStop = new GradientStop { Offset = 0.1f };
                firstStop.SetBinding(GradientStop.ColorProperty, firstColorPath);
                var secondStop = new GradientStop { Offset = 1f };
                secondStop.SetBinding(GradientStop.ColorProperty, secondColorPath);
                var brush = new LinearGradientBrush { EndPoint = new Point(1, 0) };
                brush.GradientStops.Add(firstStop);
                brush.GradientStops.Add(secondStop);
                return brush;
            }

            Label CreateButtonLabel(string text) => new Label
            {
                Text = text,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ResourceColor("WhiteColor"),
                FontFamily = "MontserratAlternatesExtraBold800",
                FontSize = 12
            };

            Frame CreateSelectorFrame(int row, string commandPath, string textPath, string textColorPath)
            {
                var selectorLabel = new Label
                {
                    FontSize = 16,
                    FontFamily = "WorkSansBold700",
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(20, 2, 0, 2),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                selectorLabel.SetBinding(Label.TextProperty, textPath);
                selectorLabel.SetBinding(Label.TextColorProperty, textColorPath);

                var selectorFrame = new Frame
                {
                    HasShadow = false,
                    BorderColor = Color.FromHex("#E9E9E9"),
                    Padding = new Thickness(0),
                    HeightRequest = 56,
                    CornerRadius = 10,
                    Content = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            selectorLabel,
                            new Image
                            {
                                Source = "icon_down",
                                HeightRequest = 8,
                                VerticalOptions = LayoutOptions.Center,
                                Margin = new Thickness(0, 0, 10, 0)
                            }
                        }
                    }
                };
                Grid.SetRow(selectorFrame, row);
                AddTapCommand(selectorFrame, commandPath);
                return selectorFrame;
            }

            Grid CreateOverlay()
            {
                var overlay = new Grid
                {
                    RowSpacing = 0,
                    Opacity = 0.7,
                    BackgroundColor = ResourceColor("DarkestGrayColor"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                AddTapCommand(overlay, "ClosePopupCommand");
                return overlay;
            }

            Grid CreatePopupGrid(string visibilityPath)
            {
                var popupGrid = new Grid
                {
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRowSpan(popupGrid, 2);
                popupGrid.SetBinding(IsVisibleProperty, visibilityPath);
                AbsoluteLayout.SetLayoutBounds(popupGrid, new Rectangle(1, 1, 1, 1));
                AbsoluteLayout.SetLayoutFlags(popupGrid, AbsoluteLayoutFlags.All);
                return popupGrid;
            }

            CustomFrame CreateSheetHeader(string title, StackLayout headerStack)
            {
                var notch = new Image { Source = "Notch.png", HeightRequest = 5, WidthRequest = 68 };
                AddTapCommand(notch, "ClosePopupCommand");
                var swipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
                swipe.SetBinding(SwipeGestureRecognizer.CommandProperty, "ClosePopupCommand");
                notch.GestureRecognizers.Add(swipe);
                headerStack.Children.Add(notch);

                var sheetTitleLabel = new Label
                {
                    Text = title,
                    Margin = new Thickness(0, 5, 0, 0),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14,
                    FontFamily = "MontserratAlternatesExtraBold800",
                    TextColor = Color.FromHex("#241F21")
                };
                AddTapCommand(sheetTitleLabel, "ClosePopupCommand");
                headerStack.Children.Add(sheetTitleLabel);

                var header = new CustomFrame
                {
                    BorderColor = Color.Transparent,
                    BackgroundColor = Color.FromHex("#F4F4F4"),
                    Content = headerStack
                };
                header.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(25, 25, 0, 0));
                return header;
            }

            Frame CreateSaveButton(string enabledPath, string commandPath, string firstColorPath, string secondColorPath)
            {
                Thickness saveMargin = Device.RuntimePlatform == Device.iOS
                    ? new Thickness(0, 20, 0, 45)
                    : Device.RuntimePlatform == Device.Android
                        ? new Thickness(0, 20, 0, 15)
                        : new Thickness(0);

                var saveButton = new Frame
                {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HasShadow = false,
                    Padding = new Thickness(10),
                    HeightRequest = 50,
                    CornerRadius = 25,
                    Background = CreateGradient(firstColorPath, secondColorPath),
                    Margin = saveMargin,
                    Content = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Children = { CreateButtonLabel(AppResource.SAVESELECTIONText) }
                    }
                };
                saveButton.SetBinding(IsEnabledProperty, enabledPath);
                AddTapCommand(saveButton, commandPath);
                return saveButton;
            }

            vm = new PromptSectionViewModel();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = vm;

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = Star(9) },
                    new RowDefinition { Height = Star(1) }
                }
            };

            var backImage = new Image
            {
                HeightRequest = 22,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = "BackButton"
            };
            Grid.SetColumn(backImage, 0);
            AddTapCommand(backImage, "BackCommand");

            var headerTitleLabel = new GradientLabel
            {
                Margin = new Thickness(0, 5, 0, 0),
                FontFamily = "MontserratAlternatesExtraBold800",
                FontSize = 16,
                TextColor = Color.FromHex("#FF4262"),
                Text = AppResource.CreatePromptText,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            headerTitleLabel.SetValue(GradientLabel.TextColor1Property, Color.FromHex("#FF4859"));
            headerTitleLabel.SetValue(GradientLabel.TextColor2Property, Color.FromHex("#FF5A43"));
            Grid.SetColumn(headerTitleLabel, 1);

            var closeImage = new Image
            {
                HeightRequest = 30,
                Source = "icon_close",
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(closeImage, 2);
            AddTapCommand(closeImage, "HomePageCommand");

            var headerGrid = new Grid
            {
                Margin = new Thickness(14, 10, 14, 0),
                BackgroundColor = Color.Transparent,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = Star(10) },
                    new ColumnDefinition { Width = Star(80) },
                    new ColumnDefinition { Width = Star(10) }
                },
                Children = { backImage, headerTitleLabel, closeImage }
            };
            Grid.SetRow(headerGrid, 0);

            var posterImage = new Image
            {
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            posterImage.SetBinding(Image.SourceProperty, "ShowPoster");

            var posterGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                RowSpacing = 0,
                Children =
                {
                    new Frame
                    {
                        Margin = new Thickness(0),
                        HasShadow = false,
                        HeightRequest = 200,
                        IsClippedToBounds = true,
                        Padding = new Thickness(0),
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        CornerRadius = 20,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Content = new Grid { Children = { posterImage } }
                    }
                }
            };
            Grid.SetRow(posterGrid, 1);

            var instructionText = new FormattedString();
            instructionText.Spans.Add(new Span { Text = AppResource.SelectASeasonTextSmall });
            instructionText.Spans.Add(new Span { Text = "\n" });
            instructionText.Spans.Add(new Span { Text = AppResource.AndEpisodeText });

            var instructionGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    new Label
                    {
                        TextColor = Color.FromHex("#241F21"),
                        FontFamily = "MontserratAlternatesExtraBold800",
                        FontSize = 24,
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontAttributes = FontAttributes.Bold,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        FormattedText = instructionText
                    }
                }
            };
            Grid.SetRow(instructionGrid, 2);

            var episodeFrame = CreateSelectorFrame(2, "EpisodeCommand", "Episode", "SelectedEpisodeTextColor");
            episodeFrame.SetBinding(IsEnabledProperty, "IsEpisodeSelectionEnable");

            var selectorGrid = new Grid
            {
                Margin = new Thickness(16, 10, 16, 10),
                BackgroundColor = Color.Transparent,
                RowDefinitions =
                {
                    new RowDefinition { Height = Star(47.5) },
                    new RowDefinition { Height = Star(5) },
                    new RowDefinition { Height = Star(47.5) }
                },
                Children =
                {
                    CreateSelectorFrame(0, "SeasonCommand", "Season", "SelectedSeasonTextColor"),
                    episodeFrame
                }
            };
            Grid.SetRow(selectorGrid, 3);

            var createPromptButton = new Frame
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HasShadow = false,
                Margin = new Thickness(20, 10, 20, 0),
                Padding = new Thickness(5),
                HeightRequest = 50,
                CornerRadius = 25,
                Background = CreateGradient("GradientSelectPromptFirstColor", "GradientSelectPromptSecondColor"),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children = { CreateButtonLabel(AppResource.CREATEAPROMPTText) }
                }
            };
            createPromptButton.SetBinding(IsEnabledProperty, "IsSelectPromptButtonEnable");
            AddTapCommand(createPromptButton, "SelectPromptButtonCommand");

            var buttonGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                Children = { createPromptButton }
            };
            Grid.SetRow(buttonGrid, 6);

            var contentGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = Star(15) },
                    new RowDefinition { Height = Star(20) },
                    new RowDefinition { Height = Star(10) },
                    new RowDefinition { Height = Star(25) },
                    new RowDefinition { Height = Star(10) },
                    new RowDefinition { Height = Star(10) },
                    new RowDefinition { Height = Star(10) }
                },
                Children = { headerGrid, posterGrid, instructionGrid, selectorGrid, buttonGrid }
            };
            Grid.SetRow(contentGrid, 0);
            rootGrid.Children.Add(contentGrid);

            var stepLabel = new GradientLabel
            {
                Padding = new Thickness(0),
                Text = AppResource.StepTwoOfFour,
                FontFamily = "MontserratAlternatesExtraBold800",
                Margin = new Thickness(0, 0, 0, 30),
                TextColor = Color.FromHex("#FF4262"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.EndAndExpand,
                FontSize = 14
            };
            stepLabel.SetValue(GradientLabel.TextColor1Property, Color.FromHex("#FF4262"));
            stepLabel.SetValue(GradientLabel.TextColor2Property, Color.FromHex("#FF5A43"));

            var footerGrid = new Grid
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(10),
                Children = { stepLabel }
            };
            Grid.SetRow(footerGrid, 1);
            rootGrid.Children.Add(footerGrid);

            seasonList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                SelectionMode = ListViewSelectionMode.None,
                StyleId = "seasonList"
            };
            seasonList.SetBinding(ListView.ItemsSourceProperty, "SeasonList");

            var seasonListStack = new StackLayout { Spacing = 0 };
            var seasonListFrame = new Frame
            {
                HasShadow = false,
                BackgroundColor = ResourceColor("WhiteColor"),
                Content = seasonListStack
            };
            var seasonSheetStack = new StackLayout { Spacing = 0 };
            var seasonSheet = new CustomFrame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(5, 250, 5, 0),
                Content = seasonSheetStack
            };
            seasonSheet.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(20, 20, 0, 0));
            var seasonPopupGrid = CreatePopupGrid("IsSeasonListVisible");

            var seasonTemplate = new DataTemplate();
            var seasonTemplateLoader = new SeasonItemTemplateLoader
            {
                parentValues = new object[] { seasonTemplate, seasonList, seasonListStack, seasonListFrame, seasonSheetStack, seasonSheet, seasonPopupGrid, rootGrid, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)seasonTemplate).LoadTemplate = seasonTemplateLoader.LoadDataTemplate;
            seasonList.ItemTemplate = seasonTemplate;

            seasonListStack.Children.Add(seasonList);
            seasonListStack.Children.Add(CreateSaveButton("IsSeasonSaveSelectionEnabled", "SeasonSaveSelectionCommand", "GradientSeasonFirstColor", "GradientSeasonSecondColor"));
            seasonSheetStack.Children.Add(CreateSheetHeader(AppResource.SeasonsText1, new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.StartAndExpand }));
            seasonSheetStack.Children.Add(seasonListFrame);
            seasonPopupGrid.Children.Add(CreateOverlay());
            seasonPopupGrid.Children.Add(seasonSheet);
            rootGrid.Children.Add(seasonPopupGrid);

            epiosdeList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                SelectionMode = ListViewSelectionMode.None,
                StyleId = "epiosdeList"
            };
            epiosdeList.SetBinding(ListView.ItemsSourceProperty, "EpisodeList");
            epiosdeList.SetBinding(ListView.SelectedItemProperty, "SelectedItem");

            var episodeListStack = new StackLayout { Spacing = 0 };
            var episodeListFrame = new Frame
            {
                HasShadow = false,
                BackgroundColor = ResourceColor("WhiteColor"),
                Padding = new Thickness(10, 0),
                Content = episodeListStack
            };
            var episodeSheetStack = new StackLayout { Spacing = 0 };
            var episodeSheet = new CustomFrame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(5, 250, 5, 0),
                Content = episodeSheetStack
            };
            episodeSheet.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(20));
            var episodePopupGrid = CreatePopupGrid("IsEpisodeListVisible");

            var episodeTemplate = new DataTemplate();
            var episodeTemplateLoader = new EpisodeItemTemplateLoader
            {
                parentValues = new object[] { episodeTemplate, epiosdeList, episodeListStack, episodeListFrame, episodeSheetStack, episodeSheet, episodePopupGrid, rootGrid, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)episodeTemplate).LoadTemplate = episodeTemplateLoader.LoadDataTemplate;
            epiosdeList.ItemTemplate = episodeTemplate;

            episodeListStack.Children.Add(epiosdeList);
            episodeListStack.Children.Add(CreateSaveButton("IsEpisodeSaveSelectionEnabled", "EpisodeSaveSelectionCommand", "GradientEpisodeFirstColor", "GradientEpisodeSecondColor"));
            episodeSheetStack.Children.Add(CreateSheetHeader(AppResource.EpisodesText, new StackLayout { VerticalOptions = LayoutOptions.StartAndExpand }));
            episodeSheetStack.Children.Add(episodeListFrame);
            episodePopupGrid.Children.Add(CreateOverlay());
            episodePopupGrid.Children.Add(episodeSheet);
            rootGrid.Children.Add(episodePopupGrid);

            Content = rootGrid;
        }
    }
}
