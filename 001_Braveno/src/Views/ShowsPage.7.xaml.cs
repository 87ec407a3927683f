/*
 * Builds one item's visual: a rounded poster button inside a padded, shadowless frame, whose tap
 * sends the item to a command on the picks list's view model.
 */
using Braveno.Helper;
using Braveno.Models;
using Braveno.ViewModel;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    public partial class ShowsPage : ContentPage
    {
        object LoadDataTemplate()
        {
            var imageButton = new ImageButton
            {
                Aspect = Aspect.AspectFill,
                CornerRadius = 15
            };
            imageButton.SetValue(ShadowEffect.ColorProperty, Color.FromHex("#928F90"));
            imageButton.SetBinding(ImageButton.SourceProperty, nameof(SearchData.PosterURL));
            // "." binds the whole item, so the command receives the tapped item itself.
            imageButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            // The command is read from the list's BindingContext, not from the item, because the
            // binding is given the list as its source.
            imageButton.SetBinding(ImageButton.CommandProperty,
                new Binding("BindingContext.CarouselImageCommand", source: bravenoStuffPicksList));

            return new Frame
            {
                Padding = new Thickness(6,6,6,6),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HasShadow = false,
                Content = imageButton
            };
        }
    }
}
