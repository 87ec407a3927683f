/*
 * Observable reaction entry: ReactionImage notifies bindings on each set through ObservableObject,
 * while ReactionImageId is a plain auto-property that raises nothing.
 */
using Xamarin.CommunityToolkit.ObjectModel;

namespace Braveno.Models
{
    public class ImageReactionModel : ObservableObject
    {
        string reactionImage;

        public int ReactionImageId { get; set; }

        public string ReactionImage 
        { 
            get { return reactionImage; }

            set
            {
                reactionImage = value;

                OnPropertyChanged(nameof(ReactionImage));
            }
        }
    }
}
