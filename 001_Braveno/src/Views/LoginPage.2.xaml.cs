/*
 * Builds the row template for the page's country list, as part of the LoginPage class. Each item
 * shows its code, name and radio image above a thin separator, and a tap on the row runs the
 * list's selection command with that item.
 */
using Braveno.Controls;
using Braveno.Helper;
using Braveno.Services;
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    /// <inheritdoc />
    public partial class LoginPage : ContentPage
    {
        private DataTemplate CreateCountryItemTemplate()
        {
            // The factory runs once per displayed item, so each row gets its own cell, labels and
            // gesture recognizer.
            return new DataTemplate(() =>
            {
                // The color is read from the application resources when each cell is built, so the
                // "WhiteColor" key must be present by then.
                var cell = new CustomViewCell
                {
                    SelectedItemBackgroundColor = (Color)Application.Current.Resources["WhiteColor"]
                };

                var container = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(10, 0, 16, 0)
                };

                var tap = new TapGestureRecognizer();
                // The source is set to countryList so the command path resolves against the list's
                // BindingContext; without it, the path would resolve against the country item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectedCountryCommand", source: countryList));
                // "." passes the whole item bound to this row as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                // The tap is attached only to the row, so taps on the separator below it run no
                // command.
                row.GestureRecognizers.Add(tap);

                var codeLabel = new Label
                {
                    Margin = new Thickness(0, 10, 0, 5),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = "WorkSansRegular400",
                    FontSize = 16
                };
                codeLabel.SetBinding(Label.TextProperty, "CountryCode");
                // Both labels take their color from the item, so the item alone decides how a
                // selected row looks.
                codeLabel.SetBinding(Label.TextColorProperty, "SelectedGenderTextColor");
                row.Children.Add(codeLabel);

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
                row.Children.Add(nameLabel);

                // EndAndExpand pushes the image to the right end of the row.
                var radioImage = new Image
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 16
                };
                radioImage.SetBinding(Image.SourceProperty, "RadioImage");
                row.Children.Add(radioImage);

                container.Children.Add(row);

                container.Children.Add(new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#E9E9E9"),
                    Margin = new Thickness(8, 0, 8, 0)
                });

                cell.View = container;
                return cell;
            });
        }
    }
}
