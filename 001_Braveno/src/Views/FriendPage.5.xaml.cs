/*
 * Builds the row layout for a friend list. Each call to LoadDataTemplate creates a new
 * CustomViewCell whose view stacks three things: a three-column grid, an empty horizontal stack
 * and a divider one unit high. The labels bind to StartWith, Nickname and SeasonEpisode on the
 * row's own binding context. The tap commands are bound through the element named
 * "sortedFriendData", which FindByName finds by searching the name scopes of parentValues. The
 * array therefore has to be filled before LoadDataTemplate runs.
 */
using Braveno.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    public partial class FriendPage : ContentPage
    {
        private sealed partial class i
        {
            /// <summary>
            /// Searched in array order by FindByName. It must not be null, because the foreach
            /// there enumerates it directly.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // Looked up once and used as the binding source for all four tap recognizers. If
                // no scope holds the name, null is passed as that source.
                var friendList = FindByName("sortedFriendData");
                // Shared by the separator and SeasonEpisode labels so both use the same color.
                var subtleColor = new Color(0.572549045085907, 0.5607843399047852, 0.5647059082984924, 1.0);

                var cell = new CustomViewCell();
                cell.SetValue(CustomViewCell.SelectedItemBackgroundColorProperty, Color.White);

                var container = new StackLayout
                {
                    Margin = new Thickness(32.0, 16.0, 32.0, 0.0)
                };

                var grid = new Grid();
                // The star weights 10/80/10 split the width in proportion, so 300 units of width
                // gives columns of 30, 240 and 30.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

                var avatarImage = new Image
                {
                    Source = "SkyEllipse",
                    HeightRequest = 26.0,
                    WidthRequest = 26.0,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The avatar and the StartWith label share column 0. Because the label is added
                // later, it is drawn over the image.
                Grid.SetColumn(avatarImage, 0);
                // Both column 0 views get the same nickname-edit command, so a tap on either one
                // fires it.
                avatarImage.GestureRecognizers.Add(CreateTap(friendList, "BindingContext.EditFriendNickNameCommand"));
                grid.Children.Add(avatarImage);

                var startWithListLabel = new Label();
                Grid.SetColumn(startWithListLabel, 0);
                startWithListLabel.SetBinding(Label.TextProperty, new Binding("StartWith"));
                startWithListLabel.FontSize = 16.0;
                startWithListLabel.FontFamily = "MontserratAlternatesExtraBold800";
                startWithListLabel.TextColor = Color.White;
                startWithListLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                startWithListLabel.HorizontalTextAlignment = TextAlignment.Center;
                startWithListLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                startWithListLabel.VerticalTextAlignment = TextAlignment.Center;
                startWithListLabel.GestureRecognizers.Add(CreateTap(friendList, "BindingContext.EditFriendNickNameCommand"));
                grid.Children.Add(startWithListLabel);

                var stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0.0
                };
                Grid.SetColumn(stackLayout, 1);
                // The whole middle stack is one tap target that shares the profile command with
                // the image in column 2.
                stackLayout.GestureRecognizers.Add(CreateTap(friendList, "BindingContext.OtherUserProfileCommand"));

                var nicknameLabel = new Label();
                nicknameLabel.SetBinding(Label.TextProperty, new Binding("Nickname"));
                nicknameLabel.FontSize = 16.0;
                nicknameLabel.FontFamily = "WorkSansRegular400";
                nicknameLabel.HorizontalOptions = LayoutOptions.Start;
                nicknameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                stackLayout.Children.Add(nicknameLabel);

                var separatorLabel = new Label
                {
                    Text = "|",
                    TextColor = subtleColor,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = "WorkSansRegular400",
                    FontSize = 16.0,
                    Margin = new Thickness(20.0, 0.0)
                };
                stackLayout.Children.Add(separatorLabel);

                var seasonEpisodeLabel = new Label();
                seasonEpisodeLabel.SetBinding(Label.TextProperty, new Binding("SeasonEpisode"));
                seasonEpisodeLabel.TextColor = subtleColor;
                seasonEpisodeLabel.FontFamily = "WorkSansRegular400";
                seasonEpisodeLabel.HorizontalOptions = LayoutOptions.Start;
                seasonEpisodeLabel.FontSize = 16.0;
                stackLayout.Children.Add(seasonEpisodeLabel);

                grid.Children.Add(stackLayout);

                var expandImage = new Image
                {
                    Source = "ExpnadVector",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 10.0
                };
                Grid.SetColumn(expandImage, 2);
                expandImage.GestureRecognizers.Add(CreateTap(friendList, "BindingContext.OtherUserProfileCommand"));
                grid.Children.Add(expandImage);

                container.Children.Add(grid);

                // This stack has no children, but it still takes a slot between the grid and the
                // divider.
                container.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                });

                container.Children.Add(new BoxView
                {
                    HeightRequest = 1.0,
                    BackgroundColor = new Color(0.9137254953384399, 0.9137254953384399, 0.9137254953384399, 1.0)
                });

                // The cell owns only the outer container, and every other view hangs beneath it.
                cell.View = container;
                return cell;
            }

            /// <summary>
            /// The command path is resolved against source. For example,
            /// "BindingContext.OtherUserProfileCommand" reads the named element's BindingContext
            /// and then the command on it. The "." binding passes the tapped view's own binding
            /// context, which is the row item, as the parameter.
            /// </summary>
            private static TapGestureRecognizer CreateTap(object source, string commandPath)
            {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: source));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                return tap;
            }

            /// <summary>
            /// Returns the first non-null match from the scopes in parentValues order. Entries that
            /// are not BindableObject are skipped, and null comes back for an empty array or when
            /// no scope has the name.
            /// </summary>
            private object FindByName(string name)
            {
                foreach (var parent in parentValues)
                {
                    var scope = parent is BindableObject bindable ? NameScope.GetNameScope(bindable) : null;
                    var found = scope?.FindByName(name);
                    if (found != null)
                    {
                        return found;
                    }
                }

                return null;
            }
        }
    }
}
