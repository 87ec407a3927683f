/*
 * Builds in code the row template for the gender list. Each row is a horizontal stack holding a
 * bound name label and a radio image, and tapping the row runs the selected-gender command with
 * that row's item. The cell's selected background comes from a color resource, looked up on the
 * page first and then on the application.
 */
using Braveno.Controls;
using Braveno.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views {
    public partial class SetupProfilePage : ContentPage {

        DataTemplate CreateGenderItemTemplate () {
            return new DataTemplate (() => {
                var genderTap = new TapGestureRecognizer ();
                // The source is genderList, so the path reaches the list's BindingContext and
                // finds the command there, not on the row item that each cell has as its own
                // context.
                genderTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.SelectedGenderCommand", source: genderList));
                // The path "." passes the whole row item as the command parameter.
                genderTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));

                var nameLabel = new Label {
                    Margin = new Thickness (0, 10, 0, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = "WorkSansRegular400",
                    FontSize = 16
                };
                nameLabel.SetBinding (Label.TextProperty, "name");
                nameLabel.SetBinding (Label.TextColorProperty, "SelectedGenderTextColor");

                var radioImage = new Image {
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                radioImage.SetBinding (VisualElement.HeightRequestProperty, "ImageHeight");
                radioImage.SetBinding (Image.SourceProperty, "RadioImage");

                var itemLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal
                };
                itemLayout.GestureRecognizers.Add (genderTap);
                itemLayout.Children.Add (nameLabel);
                itemLayout.Children.Add (radioImage);

                // A white selected background keeps a tapped row looking unselected, because the
                // radio image shows the choice.
                return new CustomViewCell {
                    SelectedItemBackgroundColor = FindColorResource ("WhiteColor"),
                    View = itemLayout
                };
            });
        }

        Color FindColorResource (string key) {
            // A key defined on the page is used before the application-wide resource with the same
            // key.
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return (Color)value;
            return (Color)Application.Current.Resources[key];
        }
    }
}
