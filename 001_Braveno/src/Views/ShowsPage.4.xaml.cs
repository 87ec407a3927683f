/*
 * Builds, in code, a rounded card for one trending show and returns it without attaching it
 * anywhere. Unsourced bindings resolve against the BindingContext the card inherits, so that
 * context is expected to be a single show item exposing PosterURL, ShowName, Platform, TotalSeason
 * and PromptNumberCount. Commands are instead taken from the BindingContext of trandingList, so
 * the handlers live on that list's context while each tap passes the card's own item. The card is
 * a Frame holding a three-column grid: the poster, the details and a prompt-count badge.
 */
using Braveno.ViewModel;
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    public partial class ShowsPage : ContentPage
    {
        private View CreateTrendingShowView()
        {
            // Shared by the poster's shadow colour and every secondary text span, so changing it
            // restyles all of them together.
            var greyColor = Color.FromHex("#928F90");

            var currentPage = new PancakeView
            {
                StyleId = "currentPage",
                Padding = new Thickness(5),
                CornerRadius = new CornerRadius(25),
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            var tapGesture = new TapGestureRecognizer();
            // Sourcing the binding from trandingList and walking to BindingContext reaches the
            // command on the list's context; an unsourced path here would look for the command on
            // the show item instead.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.MyShowTrendingImageCommand", source: trandingList));
            // The "." path passes the whole bound item, not one property, as the command
            // parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            currentPage.GestureRecognizers.Add(tapGesture);

            var cardFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 15f,
                Padding = new Thickness(8),
                HeightRequest = 100,
                BackgroundColor = Color.White
            };

            // Star widths are proportional: at 300 units of available width the columns get 60,
            // 195 and 45.
            var cardGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(65, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) }
                },
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var posterButton = new ImageButton
            {
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Aspect = Aspect.AspectFill,
                CornerRadius = 15
            };
            // Only the shadow colour is set on the toolkit's attached ShadowEffect; no other
            // shadow property is assigned in this method.
            posterButton.SetValue(ShadowEffect.ColorProperty, greyColor);
            Grid.SetColumn(posterButton, 0);
            posterButton.SetBinding(ImageButton.SourceProperty, new Binding("PosterURL"));
            posterButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            // The poster has its own command, CarouselImageCommand, separate from the card-wide
            // MyShowTrendingImageCommand, and likewise receives the whole item.
            posterButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.CarouselImageCommand", source: trandingList));
            cardGrid.Children.Add(posterButton);

            // Rows split the height 50:25:25, so a grid with 80 units for rows gives the name 40
            // and each lower row 20.
            var detailsGrid = new Grid
            {
                Padding = new Thickness(8),
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(50, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(25, GridUnitType.Star) }
                },
                RowSpacing = 0,
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(detailsGrid, 1);

            // The label sits in the half-height top row and aligns its text to the bottom, keeping
            // the title close to the info line beneath it.
            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.End,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(nameLabel, 0);
            var nameSpan = new Span
            {
                TextColor = Color.FromHex("#241F21"),
                FontSize = 15,
                FontFamily = "MontserratAlternatesExtraBold800"
            };
            nameSpan.SetBinding(Span.TextProperty, new Binding("ShowName"));
            var nameText = new FormattedString();
            nameText.Spans.Add(nameSpan);
            nameLabel.FormattedText = nameText;
            detailsGrid.Children.Add(nameLabel);

            var infoLabel = new Label
            {
                Margin = new Thickness(0, -5, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(infoLabel, 1);
            // The spans render in insertion order as platform, bullet, count, " Seasons", so a
            // Platform of "X" with TotalSeason 3 shows "X • 3 Seasons".
            var infoText = new FormattedString();

            var platformSpan = new Span
            {
                TextColor = greyColor,
                FontSize = 12,
                FontFamily = "WorkSansSemiBold600"
            };
            platformSpan.SetBinding(Span.TextProperty, new Binding("Platform"));
            infoText.Spans.Add(platformSpan);

            // The separator alone uses the larger 15-point heavy font, so the bullet stands out
            // from the 12-point text on either side.
            var separatorSpan = new Span
            {
                Text = " • ",
                FontSize = 15,
                FontFamily = "MontserratAlternatesExtraBold800",
                TextColor = greyColor
            };
            infoText.Spans.Add(separatorSpan);

            var seasonCountSpan = new Span
            {
                TextColor = greyColor,
                FontSize = 12,
                FontFamily = "WorkSansSemiBold600"
            };
            seasonCountSpan.SetBinding(Span.TextProperty, new Binding("TotalSeason"));
            infoText.Spans.Add(seasonCountSpan);

            var seasonsSpan = new Span
            {
                Text = " Seasons",
                TextColor = greyColor,
                FontSize = 12,
                FontFamily = "WorkSansSemiBold600"
            };
            infoText.Spans.Add(seasonsSpan);

            infoLabel.FormattedText = infoText;
            detailsGrid.Children.Add(infoLabel);
            cardGrid.Children.Add(detailsGrid);

            // The grid aligns to the bottom-right of the narrow third column, with a 5-unit right
            // margin keeping it off the card edge.
            var promptGrid = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetColumn(promptGrid, 2);

            var promptImage = new Image
            {
                Source = "Union",
                HeightRequest = 50,
                WidthRequest = 50
            };
            // The image and the count label get no row or column, so both take the single default
            // cell and the label is drawn over the image.
            promptGrid.Children.Add(promptImage);

            // The 10-unit bottom margin raises the count above the centre of the 50-unit image.
            var promptCountLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 10),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                FontFamily = "MontserratAlternatesExtraBold800",
                FontSize = 14
            };
            promptCountLabel.SetBinding(Label.TextProperty, new Binding("PromptNumberCount"));
            promptGrid.Children.Add(promptCountLabel);
            cardGrid.Children.Add(promptGrid);

            // Nesting is page, frame, grid; the returned PancakeView is the element that carries
            // the card-wide tap gesture.
            cardFrame.Content = cardGrid;
            currentPage.Content = cardFrame;
            return currentPage;
        }
    }
}
