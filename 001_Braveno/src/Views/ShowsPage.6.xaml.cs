/*
 * Builds in code the card used for one featured show. The card is a rounded PancakeView whose
 * single-cell grid stacks a faint dark backdrop frame under a transparent content frame. The
 * content is split into three columns: the poster, the name and info text, and a prompt-count
 * badge. Tapping the card or the poster runs CarouselImageCommand from featuredShowList's binding
 * context and passes the card's own binding context, the show item, as the parameter. The text and
 * image bind to ShowName, Platform, TotalSeason, PosterURL and PromptNumberCount on that item.
 */
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Braveno.Controls;
using Braveno.Helper;
using Braveno.ViewModel;
using Braveno.Views.PartialViews;

namespace Braveno.Views {
    public partial class ShowsPage : ContentPage {

        /// <summary>
        /// Each call creates a fresh visual tree with no element shared between calls, so every
        /// card it builds can carry its own binding context.
        /// </summary>
        private object LoadFeaturedShowTemplate() {
            var card = new Xamarin.Forms.PancakeView.PancakeView {
                StyleId = "currentPage",
                Padding = new Thickness(5),
                CornerRadius = new CornerRadius(25),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // The new name scope makes the card its own naming root, so registering "currentPage"
            // here does not collide with the same name registered by other cards.
            var nameScope = new NameScope();
            NameScope.SetNameScope(card, nameScope);
            ((INameScope)nameScope).RegisterName("currentPage", card);

            var cardTap = new TapGestureRecognizer();
            // The source is featuredShowList, so this path resolves against that control's
            // BindingContext instead of the card's item. The "." binding below supplies the item
            // itself as the parameter.
            cardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CarouselImageCommand", source: featuredShowList));
            cardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            card.GestureRecognizers.Add(cardTap);

            // A single star row puts both frames added at row 0 in the same cell. The backdrop,
            // added first, is drawn beneath the content frame.
            var cardGrid = new Grid {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*")
            };

            // The 0.08 opacity applies only to this backdrop. Keeping it a separate sibling leaves
            // the poster and text at full opacity.
            var backgroundFrame = new Frame {
                HasShadow = false,
                Opacity = 0.08,
                CornerRadius = 15f,
                Padding = new Thickness(8),
                HeightRequest = 100,
                BackgroundColor = Color.FromHex("#241F21")
            };
            Grid.SetRow(backgroundFrame, 0);
            cardGrid.Children.Add(backgroundFrame);

            var contentFrame = new Frame {
                HasShadow = false,
                CornerRadius = 15f,
                Padding = new Thickness(8),
                HeightRequest = 100,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(contentFrame, 0);

            var contentGrid = new Grid {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("20*,65*,15*"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var posterButton = new ImageButton {
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Aspect = Aspect.AspectFill,
                CornerRadius = 15
            };
            // Only the shadow colour attached property of ShadowEffect is set here.
            posterButton.SetValue(ShadowEffect.ColorProperty, Color.FromHex("#928F90"));
            Grid.SetColumn(posterButton, 0);
            posterButton.SetBinding(ImageButton.SourceProperty, new Binding("PosterURL"));
            posterButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            // This uses the same command source and parameter as the card's tap recognizer, so
            // tapping the poster acts like tapping the rest of the card.
            posterButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.CarouselImageCommand", source: featuredShowList));
            contentGrid.Children.Add(posterButton);

            var detailsGrid = new Grid {
                Padding = new Thickness(5),
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("42*,25*,28*"),
                RowSpacing = 0
            };
            Grid.SetColumn(detailsGrid, 1);

            var nameSpan = new Span {
                TextColor = Color.White,
                FontSize = 16,
                FontFamily = "MontserratAlternatesExtraBold800"
            };
            nameSpan.SetBinding(Span.TextProperty, new Binding("ShowName"));
            var nameText = new FormattedString();
            nameText.Spans.Add(nameSpan);
            var nameLabel = new Label {
                VerticalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FormattedText = nameText
            };
            Grid.SetRow(nameLabel, 0);
            detailsGrid.Children.Add(nameLabel);

            var platformSpan = new Span {
                TextColor = Color.White,
                FontSize = 12,
                FontFamily = "WorkSansSemiBold600"
            };
            platformSpan.SetBinding(Span.TextProperty, new Binding("Platform"));
            // The separator text comes from AppResource, so it stays fixed and is not bound to the
            // item.
            var dotSpan = new Span {
                Text = AppResource.DotText,
                FontSize = 15,
                FontFamily = "MontserratAlternatesExtraBold800",
                TextColor = Color.White
            };
            var seasonCountSpan = new Span {
                TextColor = Color.White,
                FontSize = 12,
                FontFamily = "WorkSansSemiBold600"
            };
            seasonCountSpan.SetBinding(Span.TextProperty, new Binding("TotalSeason"));
            var seasonsSpan = new Span {
                Text = AppResource.Seasons,
                TextColor = Color.White,
                FontSize = 12,
                FontFamily = "WorkSansSemiBold600"
            };
            // The order of the Add calls is the reading order: platform, separator, season count,
            // then the localized seasons word.
            var infoText = new FormattedString();
            infoText.Spans.Add(platformSpan);
            infoText.Spans.Add(dotSpan);
            infoText.Spans.Add(seasonCountSpan);
            infoText.Spans.Add(seasonsSpan);
            // The -5 top margin pulls the info line up toward the name above it.
            var infoLabel = new Label {
                Opacity = 0.6,
                Margin = new Thickness(0, -5, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                FormattedText = infoText
            };
            Grid.SetRow(infoLabel, 1);
            detailsGrid.Children.Add(infoLabel);
            contentGrid.Children.Add(detailsGrid);

            var promptGrid = new Grid {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(promptGrid, 2);

            // The string "SkyUnion" is turned into an ImageSource by the converter. The count
            // label added next shares the same grid cell and is drawn on top of this image.
            var promptImage = new Image {
                Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("SkyUnion"),
                HeightRequest = 50,
                WidthRequest = 50
            };
            promptGrid.Children.Add(promptImage);

            var promptCountLabel = new Label {
                Margin = new Thickness(0, 0, 0, 10),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                FontFamily = "MontserratAlternatesExtraBold800",
                FontSize = 14
            };
            promptCountLabel.SetBinding(Label.TextProperty, new Binding("PromptNumberCount"));
            promptGrid.Children.Add(promptCountLabel);
            contentGrid.Children.Add(promptGrid);

            // The card is assembled from the inside out. The content grid goes into its frame,
            // that frame joins the card grid after the backdrop, and the grid becomes the card's
            // content.
            contentFrame.Content = contentGrid;
            cardGrid.Children.Add(contentFrame);
            card.Content = cardGrid;
            return card;
        }
    }
}
