/*
 * Builds the list templates for a chat summary page in code instead of XAML. Each group in
 * leavePostChatList becomes a grid: a header row with a tappable bold name and a small icon, above
 * a horizontal strip of rounded cards, one card per entry in the group's
 * LeavePostChatItemsModelsList. The group template is assigned after InitializeComponent, because
 * leavePostChatList only exists once the XAML is loaded. The item template is nested inside each
 * group view. Tapping a name runs UserNameCommand from the list's BindingContext, passing that
 * group.
 */
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ChatSection;

public partial class LeavePostChatSummaryPage : ContentPage
{
    
    public LeavePostChatSummaryPage()
    {
        InitializeComponent();
        // A DataTemplate built from a factory method calls CreateLeavePostChatGroupView for each
        // view it creates, so no controls are shared between groups.
        leavePostChatList.ItemTemplate = new DataTemplate(CreateLeavePostChatGroupView);
    }

    private View CreateLeavePostChatGroupView()
    {
        var groupGrid = new Grid
        {
            RowSpacing = 0
        };
        groupGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        // The header row sizes to its content, while the card strip gets a fixed 50-unit row.
        groupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

        var headerLayout = new StackLayout
        {
            Margin = new Thickness(0, 10, 0, 0),
            Orientation = StackOrientation.Horizontal,
            VerticalOptions = LayoutOptions.FillAndExpand,
            Padding = new Thickness(5)
        };

        var nameLabel = new Label
        {
            FontSize = 16,
            TextColor = Color.Black,
            FontFamily = "MontserratAlternatesExtraBold800",
            VerticalOptions = LayoutOptions.Center
        };
        nameLabel.SetBinding(Label.TextProperty, "Name");

        var nameTap = new TapGestureRecognizer();
        // Inside the template the BindingContext is the group, so the command is found through the
        // list's own BindingContext instead.
        nameTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.UserNameCommand", source: leavePostChatList));
        // The "." path passes the whole group object as the command parameter.
        nameTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
        nameLabel.GestureRecognizers.Add(nameTap);
        headerLayout.Children.Add(nameLabel);

        var expandImage = new Image
        {
            HeightRequest = 10,
            WidthRequest = 10,
            VerticalOptions = LayoutOptions.Center,
            Source = "ExpnadVector"
        };
        headerLayout.Children.Add(expandImage);
        // The header is not given a row, so it falls into row 0 by default.
        groupGrid.Children.Add(headerLayout);

        var itemsView = new CollectionView
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
            ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
            {
                ItemSpacing = 10
            },
            ItemTemplate = new DataTemplate(CreateLeavePostChatItemView)
        };
        Grid.SetRow(itemsView, 1);
        // The path resolves against the group object, which is this view's BindingContext.
        itemsView.SetBinding(ItemsView.ItemsSourceProperty, "LeavePostChatItemsModelsList");
        groupGrid.Children.Add(itemsView);

        return groupGrid;
    }

    private View CreateLeavePostChatItemView()
    {
        var itemLayout = new StackLayout
        {
            Spacing = 16,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };

        // Each card is 90 units wide, and ItemSpacing adds 10, so every card uses about 100 units
        // of horizontal scroll.
        var itemCard = new PancakeView
        {
            WidthRequest = 90,
            Margin = new Thickness(0, 4),
            CornerRadius = new CornerRadius(24),
            Padding = new Thickness(2),
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            Border = new Border
            {
                Color = Color.FromHex("#E9E9E9"),
                Thickness = 1
            }
        };

        var itemLabel = new Label
        {
            Padding = new Thickness(0),
            Margin = new Thickness(0, 0, 0, 0),
            FontFamily = "WorkSansRegular400",
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            FontSize = 14,
            TextColor = Color.Black,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HorizontalOptions = LayoutOptions.Center
        };
        // ItemName is read from each entry in the group's list.
        itemLabel.SetBinding(Label.TextProperty, "ItemName");

        itemCard.Content = itemLabel;
        itemLayout.Children.Add(itemCard);

        return itemLayout;
    }
}
