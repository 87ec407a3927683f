/*
 * Builds in code the template for each carousel item. Each item is a padded, rounded frame holding
 * a two-row grid. A poster image button covers both rows, and a shadowed badge in the lower row
 * shows the item's prompt count. Tapping the poster runs the carousel command from mainPage's
 * binding context, with the tapped item as its parameter.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace Braveno.Views
{
    public partial class ShowsPage : ContentPage
    {
        private DataTemplate CreateCarouselItemTemplate()
        {
            // The lambda builds a new view tree each time the template is instantiated, so items
            // never share view instances.
            return new DataTemplate(() =>
            {
                var shadowColor = Color.FromRgb(30, 30, 30);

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
                // Spanning both rows lets the poster fill the whole 80:20 grid, so the badge
                // placed in row 1 overlaps the poster's lower part.
                Grid.SetRowSpan(posterButton, 2);
                Grid.SetRow(posterButton, 0);
                posterButton.SetBinding(ImageButton.SourceProperty, "PosterURL");
                // Binding to "." passes the whole data item, not one of its properties, as the
                // command parameter.
                posterButton.SetBinding(ImageButton.CommandParameterProperty, ".");
                // Inside the template the BindingContext is the data item, so the command path is
                // resolved against mainPage's BindingContext instead.
                posterButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.CarouselImageCommand", source: mainPage));

                var badgeImage = new Image
                {
                    Source = "Union",
                    HeightRequest = 50,
                    WidthRequest = 50,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // The badge image and the count label share column 1, so the text sits on the
                // image, raised by the label's 10-unit bottom margin.
                Grid.SetColumn(badgeImage, 1);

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

                // Star widths of 35:60:5 give column 1 sixty percent of the badge grid's width.
                // For example, a 100-unit-wide grid gives 60 units to the image and label.
                var badgeGrid = new Grid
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
                badgeGrid.SetValue(ShadowEffect.ColorProperty, shadowColor);
                badgeGrid.SetValue(ShadowEffect.OffsetXProperty, 12d);
                badgeGrid.SetValue(ShadowEffect.OffsetYProperty, 2d);
                badgeGrid.SetValue(ShadowEffect.RadiusProperty, 6d);
                Grid.SetRow(badgeGrid, 1);
                badgeGrid.Children.Add(badgeImage);
                badgeGrid.Children.Add(promptCountLabel);

                // Rows split 80:20, so a 250-unit-tall grid gives the badge row 50 units.
                var contentGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(80, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(20, GridUnitType.Star) }
                    },
                    BackgroundColor = Color.Transparent
                };
                // Child order sets drawing order, so the badge, added second, renders above the
                // poster.
                contentGrid.Children.Add(posterButton);
                contentGrid.Children.Add(badgeGrid);

                return new Frame
                {
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(8),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    CornerRadius = 20,
                    HasShadow = true,
                    Content = contentGrid
                };
            });
        }
    }
}
