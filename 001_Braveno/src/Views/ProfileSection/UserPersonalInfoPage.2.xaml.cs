/*
 * Builds in code the row template for a list of states. Each row shows a state name and a radio
 * image bound to that item, and tapping the row sends the item to the page's selection command.
 * The cell's selected background comes from a lookup that checks the page's resources before the
 * application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Braveno.Models;
using Braveno.Helper;
using Braveno.Services;
using Braveno.ViewModel;
using Braveno.Controls;


namespace Braveno.Views.ProfileSection
{
    public partial class UserPersonalInfoPage : ContentPage
    {
        private DataTemplate CreateStateItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                // The command is taken from stateList's BindingContext rather than the row's,
                // because each row's context is its state item; the "." parameter passes that item
                // itself.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectedStateCommand", source: stateList));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var nameLabel = new Label
                {
                    Margin = new Thickness(25, 5, 0, 5),
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 16,
                    FontFamily = "WorkSansRegular400"
                };
                nameLabel.SetBinding(Label.TextProperty, "name");
                // The text colour and the radio image are bound to properties on each item, so
                // every row's look follows its own item's values.
                nameLabel.SetBinding(Label.TextColorProperty, "SelectedStateTextColor");

                var radioImage = new Image
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(0, 0, 15, 0),
                    HeightRequest = 16
                };
                radioImage.SetBinding(Image.SourceProperty, "RadioImage");

                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { nameLabel, radioImage }
                };
                // The tap recognizer sits on the inner row only, so tapping the separator does
                // nothing.
                rowLayout.GestureRecognizers.Add(tapGesture);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#E9E9E9"),
                    Margin = new Thickness(10, 0, 10, 0)
                };

                return new CustomViewCell
                {
                    SelectedItemBackgroundColor = (Color)FindStaticResource("WhiteColor"),
                    View = new StackLayout
                    {
                        Children = { rowLayout, separator }
                    }
                };
            });
        }

        private object FindStaticResource(string key)
        {
            object value;
            // Page resources take precedence over application resources for the same key; if
            // neither has the key, the application dictionary's indexer throws.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
