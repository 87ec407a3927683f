/*
 * Builds, in code, the item template for the shows list, with one card per show. Each card is a
 * Frame around a two-row grid. A poster ImageButton fills the whole card and gets its image from
 * the item's PosterURL. Tapping it runs the page view model's CarouselImageCommand with the show
 * as its parameter. A smaller grid in the lower row lays an icon and the PromptCount text over the
 * poster. ShadowEffect attached values add shadows to both layers.
 */
using Braveno.Models;
using Braveno.ViewModel;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    public partial class ShowsPage : ContentPage
    {
        private DataTemplate CreateShowTemplate()
        {
            // The factory lambda runs each time the list creates an item view, so every card gets
            // its own controls rather than sharing one set.
            return new DataTemplate(() =>
            {
                // One colour shared by the poster shadow and the prompt-grid shadow.
                var shadowColor = Color.FromHex("#1E1E1E");

                var posterButton = new ImageButton
                {
                    BackgroundColor = Color.Transparent,
                    Aspect = Aspect.AspectFill,
                    CornerRadius = 15
                };
                posterButton.SetValue(ShadowEffect.ColorProperty, shadowColor);
                posterButton.SetValue(ShadowEffect.OffsetXProperty, 4d);
                posterButton.SetValue(ShadowEffect.OffsetYProperty, 2d);
                posterButton.SetValue(ShadowEffect.RadiusProperty, 6d);
                // Spanning both rows (80 and 20 star) with row 0 lets the poster cover the full
                // card height, so the prompt grid in row 1 overlaps its bottom fifth.
                Grid.SetRowSpan(posterButton, 2);
                Grid.SetRow(posterButton, 0);
                posterButton.SetBinding(ImageButton.SourceProperty, "PosterURL");
                // "." passes the whole bound show object as the command parameter.
                posterButton.SetBinding(ImageButton.CommandParameterProperty, ".");
                // The card's BindingContext is the show itself, so the command is resolved through
                // the page's BindingContext instead.
                posterButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.CarouselImageCommand", source: this));

                var promptIcon = new Image
                {
                    Source = "Union",
                    HeightRequest = 50,
                    WidthRequest = 50,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetColumn(promptIcon, 1);

                var promptCountLabel = new Label
                {
                    Margin = new Thickness(0, 0, 0, 10),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.White,
                    FontFamily = "MontserratAlternatesExtraBold800",
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(promptCountLabel, 1);
                promptCountLabel.SetBinding(Label.TextProperty, "PromptCount");

                // Star widths 35/60/5 split the width 35%, 60% and 5%, which puts the icon and
                // count in the middle 60%.
                var promptGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                    },
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.Transparent
                };
                promptGrid.SetValue(ShadowEffect.ColorProperty, shadowColor);
                promptGrid.SetValue(ShadowEffect.OffsetXProperty, 12d);
                promptGrid.SetValue(ShadowEffect.OffsetYProperty, 2d);
                promptGrid.SetValue(ShadowEffect.RadiusProperty, 6d);
                Grid.SetRow(promptGrid, 1);
                promptGrid.Children.Add(promptIcon);
                // The label is added after the icon in the same column, so its text is drawn on
                // top of the icon.
                promptGrid.Children.Add(promptCountLabel);

                var cardGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(80, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(20, GridUnitType.Star) }
                    },
                    BackgroundColor = Color.Transparent
                };
                cardGrid.Children.Add(posterButton);
                // Child order sets drawing order: the prompt grid is added last so it renders
                // above the poster.
                cardGrid.Children.Add(promptGrid);

                return new Frame
                {
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(8),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    CornerRadius = 20,
                    HasShadow = true,
                    Content = cardGrid
                };
            });
        }
    }
}
