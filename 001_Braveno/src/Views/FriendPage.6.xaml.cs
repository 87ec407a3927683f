/*
 * Builds in code the row template for the searched-friends list. Each row is a custom cell whose
 * view stacks a three-column grid, an empty horizontal stack and a one-unit divider line. The grid
 * overlays a bound badge image and initials label in its first column, shows the nickname in the
 * middle and a fixed image on the right. Tapping the grid runs a command from the list's binding
 * context with the row's item.
 */
using Braveno.Controls;
using Braveno.Helper;
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    public partial class FriendPage : ContentPage
    {
        private DataTemplate CreateSearchedFriendTemplate()
        {
            return new DataTemplate(() =>
            {
                var profileTap = new TapGestureRecognizer();
                // The binding's source is the list, not the row, because the row's binding context
                // is the item; the command is looked up on the list's binding context instead.
                profileTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.OtherUserProfileCommand", source: searchedList));
                // The "." path passes the whole row item as the command parameter.
                profileTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                // Star widths split the grid's width in the ratio 10:80:10; a 300-unit grid gives
                // columns of 30, 240 and 30.
                var rowGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) }
                    }
                };
                // The recognizer sits on the grid only, so taps on the divider below do not
                // trigger it.
                rowGrid.GestureRecognizers.Add(profileTap);

                var badgeImage = new Image
                {
                    HeightRequest = 26,
                    WidthRequest = 26,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                badgeImage.SetBinding(Image.SourceProperty, "BackGroundIcon");
                Grid.SetColumn(badgeImage, 0);
                rowGrid.Children.Add(badgeImage);

                var initialsLabel = new Label
                {
                    FontSize = 16,
                    FontFamily = "MontserratAlternatesExtraBold800",
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path must match the item's property name exactly as spelled.
                initialsLabel.SetBinding(Label.TextProperty, "FriendInitailName");
                Grid.SetColumn(initialsLabel, 0);
                // The label shares column 0 with the badge and is added after it, so the initials
                // draw on top of the image.
                rowGrid.Children.Add(initialsLabel);

                var nicknameLabel = new Label
                {
                    FontSize = 16,
                    FontFamily = "WorkSansRegular400",
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                nicknameLabel.SetBinding(Label.TextProperty, "Nickname");
                Grid.SetColumn(nicknameLabel, 1);
                rowGrid.Children.Add(nicknameLabel);

                var expandImage = new Image
                {
                    Source = ImageSource.FromFile("ExpnadVector"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 10
                };
                Grid.SetColumn(expandImage, 2);
                rowGrid.Children.Add(expandImage);

                // Margins are left, top, right, bottom: 32 on each side, 16 above and none below.
                var rowStack = new StackLayout
                {
                    Margin = new Thickness(32, 16, 32, 0)
                };
                rowStack.Children.Add(rowGrid);
                rowStack.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal });
                rowStack.Children.Add(new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#E9E9E9")
                });

                var cell = new CustomViewCell();
                // Sets the selected-row background to white.
                cell.SetValue(CustomViewCell.SelectedItemBackgroundColorProperty, Color.White);
                cell.View = rowStack;
                // The factory runs for each cell the list creates, so every row gets its own views
                // and recognizer.
                return cell;
            });
        }
    }
}
