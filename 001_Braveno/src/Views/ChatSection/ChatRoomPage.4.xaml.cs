/*
 * Builds the row template for the friend-search list in code rather than XAML. Each row is a
 * tappable cell whose grid shows an initials badge, the friend's name, a checkbox image and a
 * status label, all filled by bindings to the row's item. Tapping a row runs a command from the
 * list's own binding context and passes it the row item. The selection highlight colour comes from
 * the page's resources, or from the application's resources if the page lacks it.
 */
using Braveno.Controls;
using Braveno.ViewModel;
using FFImageLoading.Forms;
using Microcharts;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ChatSection
{
    public partial class ChatRoomPage : ContentPage
    {
        /// <summary>
        /// Returns a new cell on each call. The binding paths are strings resolved at runtime
        /// against the row item, so a path the item does not expose just leaves that property
        /// unset.
        /// </summary>
        private Cell CreateSearchFriendCell()
        {
            // The star widths split the row 10:80:10. For example, a 300-unit-wide row gets 30 for
            // each side column and 240 for the middle one.
            var grid = new Grid
            {
                StyleId = "grid",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) }
                }
            };

            var initialsImage = new Image
            {
                HeightRequest = 26,
                WidthRequest = 26,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The image and the initials label share column 0. The label is added later, so its
            // text is drawn over the image.
            Grid.SetColumn(initialsImage, 0);
            initialsImage.SetBinding(Image.SourceProperty, "InitailNameFame");
            grid.Children.Add(initialsImage);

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
            Grid.SetColumn(initialsLabel, 0);
            initialsLabel.SetBinding(Label.TextProperty, "FriendInitailName");
            grid.Children.Add(initialsLabel);

            var nameLabel = new Label
            {
                FontSize = 16,
                FontFamily = "WorkSansRegular400",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "FriendName");
            nameLabel.SetBinding(Label.TextColorProperty, "ShowTextColor");
            grid.Children.Add(nameLabel);

            var checkBoxImage = new Image
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 14,
                Margin = new Thickness(20, 0, 0, 0)
            };
            // The checkbox shares column 1 with the name label. EndAndExpand pushes it to the
            // right edge, while the name stays at the start.
            Grid.SetRow(checkBoxImage, 0);
            Grid.SetColumn(checkBoxImage, 1);
            checkBoxImage.SetBinding(Image.SourceProperty, "CheckBoxImage");
            checkBoxImage.SetBinding(VisualElement.IsVisibleProperty, "CheckboxImageVisible");
            grid.Children.Add(checkBoxImage);

            var statusLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(40, 10, 0, 0),
                TextColor = Color.FromHex("#928F90"),
                FontSize = 12,
                FontFamily = "WorkSansSemiBold600"
            };
            // The status label also sits in column 1 at the end. Its separately bound visibility
            // and larger top margin keep it distinct from the checkbox.
            Grid.SetRow(statusLabel, 0);
            Grid.SetColumn(statusLabel, 1);
            statusLabel.SetBinding(Label.TextProperty, "FriendStatusLabel");
            statusLabel.SetBinding(VisualElement.IsVisibleProperty, "StatusLabelVisible");
            grid.Children.Add(statusLabel);

            var tapGesture = new TapGestureRecognizer();
            // Setting the source to SearchFriendDataList resolves this path on the list's binding
            // context, not on the row item. The command therefore lives once on the list's context
            // and is shared by all rows.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShowSelectedFriend", source: SearchFriendDataList));
            // The "." path passes the row's own item as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var stackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The tap gesture sits on the outer stack layout, so it covers the whole row area.
            stackLayout.GestureRecognizers.Add(tapGesture);
            stackLayout.Children.Add(grid);

            // The page's own Resources are checked first. If the key is absent there, the
            // application-level indexer is used, and it throws when "WhiteColor" is missing too.
            return new CustomViewCell
            {
                SelectedItemBackgroundColor = Resources != null && Resources.TryGetValue("WhiteColor", out var whiteColor)
                    ? (Color)whiteColor
                    : (Color)Application.Current.Resources["WhiteColor"],
                View = stackLayout
            };
        }
    }
}
