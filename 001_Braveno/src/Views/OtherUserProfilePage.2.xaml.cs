/*
 * Builds two item views in code, one for posters and one for show statistics, with every value
 * bound by property name against whatever BindingContext the returned view receives. The poster
 * item layers a rounded image button and a footer grid inside a padded frame. The stat item lays
 * out a horizontal bar: a gradient body whose width is bound, a rounded cap in the gradient's end
 * color, then a two-line percentage and type label.
 */
using Braveno.Controls;
using Braveno.Services;
using Braveno.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    public partial class OtherUserProfilePage : ContentPage
    {
        View CreatePosterItem()
        {
            var posterButton = new ImageButton
            {
                Aspect = Aspect.AspectFill,
                CornerRadius = 15
            };
            // Spanning both rows makes the image fill the whole item, so the footer in row 1 sits
            // over the image's bottom part rather than below it.
            Grid.SetRowSpan(posterButton, 2);
            Grid.SetRow(posterButton, 0);
            posterButton.SetBinding(ImageButton.SourceProperty, "PosterURL");

            var footerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                }
            };
            Grid.SetRow(footerGrid, 1);

            var contentGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(80, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(20, GridUnitType.Star) }
                }
            };
            contentGrid.Children.Add(posterButton);
            // Added after the poster, so the footer is drawn on top of it where they overlap.
            contentGrid.Children.Add(footerGrid);

            return new Frame
            {
                Padding = new Thickness(8),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HasShadow = false,
                Content = contentGrid
            };
        }

        View CreateShowStatItem()
        {
            var layout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Spacing = 0,
                HeightRequest = 30,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var barFrame = new CustomFrame
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0),
                HasShadow = false
            };
            barFrame.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(0, 0, 0, 0));
            // The bar's length comes from the bound FrameWidth, which is how each item shows a
            // different amount.
            barFrame.SetBinding(VisualElement.WidthRequestProperty, "FrameWidth");

            var barBrush = new LinearGradientBrush
            {
                EndPoint = new Point(1, 0)
            };
            // An offset of 0.1 keeps the first tenth of the bar solid in the first color before
            // the blend starts.
            var firstStop = new GradientStop { Offset = 0.1f };
            firstStop.SetBinding(GradientStop.ColorProperty, "FrameGradientFirstColor");
            barBrush.GradientStops.Add(firstStop);
            var secondStop = new GradientStop { Offset = 1f };
            secondStop.SetBinding(GradientStop.ColorProperty, "FrameGradientSecondColor");
            barBrush.GradientStops.Add(secondStop);
            barFrame.Background = barBrush;
            layout.Children.Add(barFrame);

            var capFrame = new CustomFrame
            {
                HasShadow = false
            };
            // Using the same color as the gradient's last stop makes the cap look like a
            // continuation of the bar.
            capFrame.SetBinding(VisualElement.BackgroundColorProperty, "FrameGradientSecondColor");
            // Only the top-right and bottom-right corners are rounded, giving the bar a rounded
            // right end.
            capFrame.SetValue(CustomFrame.CornerRadiusProperty, new CornerRadius(0, 20, 0, 20));
            layout.Children.Add(capFrame);

            var percentageSpan = new Span
            {
                TextColor = Color.FromHex("#241F21"),
                FontFamily = "MontserratAlternatesExtraBold800",
                FontSize = 14
            };
            percentageSpan.SetBinding(Span.TextProperty, "ShowPercentage");

            var typeSpan = new Span
            {
                FontSize = 10,
                FontFamily = "WorkSansRegular400"
            };
            typeSpan.SetBinding(Span.TextProperty, "ShowType");

            var formattedText = new FormattedString();
            formattedText.Spans.Add(percentageSpan);
            // The newline span puts the percentage on one line and the show type below it.
            formattedText.Spans.Add(new Span { Text = "\n" });
            formattedText.Spans.Add(typeSpan);

            var label = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(8, 0, 0, 0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                FormattedText = formattedText
            };
            layout.Children.Add(label);

            return layout;
        }
    }
}
