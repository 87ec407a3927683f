/*
 * Builds in code the row template for a friend list: each row is a CustomViewCell holding a
 * three-column grid and a thin divider line. Tapping the icon or initials runs
 * EditFriendNickNameCommand, and tapping the nickname or arrow runs OtherUserProfileCommand. Both
 * commands are read from the BindingContext of an element named "friendData", which FindFriendData
 * looks up in the name scopes of parentValues. parentValues should be set before LoadDataTemplate
 * runs, or no such element can be found.
 */
using Braveno.Controls;
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    public partial class FriendPage : ContentPage
    {
        private sealed partial class f
        {
            /// <summary>
            /// Objects searched in array order by FindFriendData; null makes every tap binding get
            /// no explicit source.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // Looked up once per call and shared by all four tap recognizers of the row.
                var friendData = FindFriendData();

                var viewCell = new CustomViewCell();
                viewCell.SetValue(CustomViewCell.SelectedItemBackgroundColorProperty, Color.White);

                var stackLayout1 = new StackLayout
                {
                    Margin = new Thickness(0, 16, 0, 0)
                };

                var grid = new Grid();
                // Star sizes split the width 10/80/10, so a 300-unit row gives columns of 30, 240
                // and 30.
                grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("10*,80*,10*"));

                var image = new Image
                {
                    HeightRequest = 26.0,
                    WidthRequest = 26.0,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The icon and the initials label share cell 0,0; the label is added later, so its
                // text is drawn over the icon.
                Grid.SetColumn(image, 0);
                Grid.SetRow(image, 0);
                image.SetBinding(Image.SourceProperty, "BackGroundIcon");
                image.GestureRecognizers.Add(CreateTapGesture(friendData, "BindingContext.EditFriendNickNameCommand"));
                grid.Children.Add(image);

                var label = new Label
                {
                    FontSize = 16,
                    FontFamily = "MontserratAlternatesExtraBold800",
                    TextColor = new Color(1, 1, 1, 1),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(label, 0);
                Grid.SetRow(label, 0);
                label.SetBinding(Label.TextProperty, "FriendInitailName");
                label.GestureRecognizers.Add(CreateTapGesture(friendData, "BindingContext.EditFriendNickNameCommand"));
                grid.Children.Add(label);

                var label1 = new Label
                {
                    FontSize = 16,
                    FontFamily = "WorkSansRegular400",
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(label1, 1);
                Grid.SetRow(label1, 0);
                label1.SetBinding(Label.TextProperty, "Nickname");
                label1.GestureRecognizers.Add(CreateTapGesture(friendData, "BindingContext.OtherUserProfileCommand"));
                grid.Children.Add(label1);

                var image1 = new Image
                {
                    Source = "ExpnadVector",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 10.0
                };
                // The arrow sits alone in the right 10% column and opens the same profile command
                // as the nickname.
                Grid.SetRow(image1, 0);
                Grid.SetColumn(image1, 2);
                image1.GestureRecognizers.Add(CreateTapGesture(friendData, "BindingContext.OtherUserProfileCommand"));
                grid.Children.Add(image1);

                stackLayout1.Children.Add(grid);

                var stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                // Added between the grid and the divider, so the divider always stays the last
                // child.
                stackLayout1.Children.Add(stackLayout);

                var boxView = new BoxView
                {
                    HeightRequest = 1.0,
                    BackgroundColor = new Color(0.9137254953384399, 0.9137254953384399, 0.9137254953384399, 1)
                };
                stackLayout1.Children.Add(boxView);

                viewCell.View = stackLayout1;
                return viewCell;
            }

            private static TapGestureRecognizer CreateTapGesture(object source, string commandPath)
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                // The path starts at "BindingContext" because the source is the element found in
                // the name scope, not a view model.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: source));
                // The "." path passes the row's own binding context, its friend item, as the
                // command parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                return tapGestureRecognizer;
            }

            private object FindFriendData()
            {
                if (parentValues == null)
                    return null;

                // The first parent whose name scope holds "friendData" wins; objects that are not
                // BindableObject are skipped.
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        var scope = NameScope.GetNameScope(bindable);
                        var found = scope?.FindByName("friendData");
                        if (found != null)
                            return found;
                    }
                }
                // Reached when no scope holds the name; the caller still builds the row, with
                // unresolved tap commands.
                return null;
            }
        }
    }
}
