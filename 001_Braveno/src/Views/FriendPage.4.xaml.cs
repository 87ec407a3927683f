/*
 * Builds the row template for the friend list: a horizontal gradient card holding the item's name,
 * with a poster image button drawn over its left edge. Every visual value comes from bindings on
 * the row's item (FrameBgColor1, FrameBgColor2, Key, PosterPath), so one template serves every
 * row.
 */
using Braveno.Helper;
using Braveno.ViewModel;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    public partial class FriendPage : ContentPage
    {
        private DataTemplate CreateFriendItemTemplate()
        {
            // The factory lambda runs each time a row is created, so each row gets its own
            // controls and no view objects are shared between rows.
            return new DataTemplate(() =>
            {
                var firstStop = new GradientStop { Offset = 0.1f };
                firstStop.SetBinding(GradientStop.ColorProperty, "FrameBgColor1");

                var secondStop = new GradientStop { Offset = 1f };
                secondStop.SetBinding(GradientStop.ColorProperty, "FrameBgColor2");

                // StartPoint stays at its default (0,0), so with EndPoint (1,0) the gradient runs
                // left to right. The first color holds up to 10% of the width, then blends into
                // the second color at the right edge.
                var gradient = new LinearGradientBrush
                {
                    EndPoint = new Point(1, 0)
                };
                gradient.GradientStops.Add(firstStop);
                gradient.GradientStops.Add(secondStop);

                var nameLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    FontSize = 16d,
                    FontFamily = "MontserratAlternatesExtraBold800"
                };
                nameLabel.SetBinding(Label.TextProperty, "Key");
                Grid.SetColumn(nameLabel, 1);

                var labelGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(75, GridUnitType.Star) }
                    }
                };
                labelGrid.Children.Add(nameLabel);

                var cardFrame = new Frame
                {
                    Padding = new Thickness(0),
                    HasShadow = false,
                    HeightRequest = 57d,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Background = gradient,
                    Content = labelGrid
                };

                var posterButton = new ImageButton
                {
                    Aspect = Aspect.AspectFill,
                    Margin = new Thickness(18d, 0d, 0d, 0d),
                    CornerRadius = 10,
                    HeightRequest = 111d,
                    WidthRequest = 75d,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                posterButton.SetBinding(ImageButton.SourceProperty, "PosterPath");

                var rootGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White
                };
                // Both children share the single cell of rootGrid, and the button is added last,
                // so the poster is drawn on top of the card. The centered card is 57 tall, while
                // the 111-tall poster extends above and below it.
                rootGrid.Children.Add(cardFrame);
                rootGrid.Children.Add(posterButton);

                // The cell height of 111 matches the poster's HeightRequest, so the poster fills
                // the full row height.
                return new ViewCell
                {
                    Height = 111d,
                    View = rootGrid
                };
            });
        }
    }
}
