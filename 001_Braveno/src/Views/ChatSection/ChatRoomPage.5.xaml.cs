/*
 * Builds the image buttons that the two reaction lists use as item templates: each button shows
 * its item's ReactionImage and, when tapped, runs ImageReactionCommand with that item.
 */
using System.Linq;
using Braveno.Helper;
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Braveno.Views.ChatSection
{
    public partial class ChatRoomPage : ContentPage
    {
        // Item template for the list of reactions to choose from.
        private DataTemplate ImageReactionTemplate =>
            new DataTemplate(() => CreateReactionButton(ImageReactionType));

        // Item template for the list of selected reactions.
        private DataTemplate SelectImageReactionTemplate =>
            new DataTemplate(() => CreateReactionButton(selectImageReactionType));

        /// <summary>
        /// Each button's own binding context is its list item, so the command is read from
        /// commandSource's BindingContext instead.
        /// </summary>
        private static ImageButton CreateReactionButton(object commandSource)
        {
            var reactionButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 33,
                WidthRequest = 29
            };
            reactionButton.SetBinding(ImageButton.SourceProperty, new Binding("ReactionImage"));
            reactionButton.SetBinding(ImageButton.CommandProperty,
                new Binding("BindingContext.ImageReactionCommand", source: commandSource));
            // The "." path passes the whole bound item, so the command knows which reaction was
            // tapped.
            reactionButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            return reactionButton;
        }
    }
}
