/*
 * Builds, in code, the row template for the sign-up page's country list and looks up colors from
 * resources. Each row is a cell holding a vertical stack: a horizontal line with country code,
 * country name and a radio image, followed by a thin divider. Tapping a row runs
 * SelectedCountryCommand from countryList's binding context and passes that row's item. Text color
 * and image are bound to item properties, so the item controls how a selected row looks.
 */
using Braveno.Controls;
using Braveno.Interfaces;
using Braveno.ViewModel;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Behaviors.Internals;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    public partial class SignUpPage : ContentPage
    {
        private DataTemplate CreateCountryItemTemplate()
        {
            // The factory lambda runs for each realized cell, so every row gets its own views and
            // its own gesture recognizer instead of shared instances.
            return new DataTemplate(() =>
            {
                var dividerColor = Color.FromHex("#E9E9E9");

                // If no WhiteColor resource exists, GetResourceColor returns Color.Default.
                var cell = new CustomViewCell
                {
                    SelectedItemBackgroundColor = GetResourceColor("WhiteColor")
                };

                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var countryLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(10, 0, 16, 0)
                };

                var tapGesture = new TapGestureRecognizer();
                // The row's binding context is the country item, so the source is set to
                // countryList and the path reaches its BindingContext to find the command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.SelectedCountryCommand", source: countryList));
                // The "." path passes the whole item, which tells the command which country was
                // tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                countryLayout.GestureRecognizers.Add(tapGesture);

                var codeLabel = new Label
                {
                    Margin = new Thickness(0, 10, 0, 5),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = "WorkSansRegular400",
                    FontSize = 16
                };
                codeLabel.SetBinding(Label.TextProperty, "CountryCode");
                codeLabel.SetBinding(Label.TextColorProperty, "SelectedGenderTextColor");
                countryLayout.Children.Add(codeLabel);

                var nameLabel = new Label
                {
                    Margin = new Thickness(0, 10, 0, 5),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = "WorkSansRegular400",
                    FontSize = 16
                };
                nameLabel.SetBinding(Label.TextProperty, "CountryName");
                nameLabel.SetBinding(Label.TextColorProperty, "SelectedGenderTextColor");
                countryLayout.Children.Add(nameLabel);

                // EndAndExpand pushes the radio image to the right end, after both labels.
                var radioImage = new Image
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 16
                };
                radioImage.SetBinding(Image.SourceProperty, "RadioImage");
                countryLayout.Children.Add(radioImage);

                rowLayout.Children.Add(countryLayout);

                var divider = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = dividerColor,
                    Margin = new Thickness(8, 0, 8, 0)
                };
                rowLayout.Children.Add(divider);

                cell.View = rowLayout;
                return cell;
            });
        }

        private Color GetResourceColor(string key)
        {
            // Page resources are checked before application resources. A key whose value is not a
            // Color falls through to the next lookup. For example, if WhiteColor is defined only
            // at application level, the first check fails and the second returns it.
            if (Resources != null && Resources.TryGetValue(key, out var value) && value is Color pageColor)
                return pageColor;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value) && value is Color appColor)
                return appColor;
            // Reached when neither dictionary holds a Color under the key.
            return Color.Default;
        }
    }
}
