/*
 * Builds a list cell for picking a country: a tappable row showing the country's name and a radio
 * image, with a thin separator line beneath it. Tapping the row runs SelectedCountryCommand on the
 * binding context of the element named "countryList" and passes the row's own item. Both the
 * resource lookup and the named-element lookup walk parentValues in order. parentValues must
 * therefore be set before LoadDataTemplate runs.
 */
using Braveno.Controls;
using Xamarin.Forms;

namespace Braveno.Views.ProfileSection {
    public partial class UserPersonalInfoPage : ContentPage {
        private sealed partial class ch {
            /// <summary>
            /// Ancestors are searched front to back, and the first match wins, so earlier entries
            /// shadow later ones that use the same key or name.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate() {
                // The "WhiteColor" resource must exist, because a null lookup result cannot be
                // cast to the Color struct.
                var cell = new CustomViewCell {
                    SelectedItemBackgroundColor = (Color)FindResource("WhiteColor")
                };

                var tap = new TapGestureRecognizer();
                // The source is the named list rather than the item, so the path reaches the
                // command on the list's own binding context.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectedCountryCommand", source: FindReference("countryList")));
                // The path "." binds the cell's item itself, so the command receives the tapped
                // country object.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var countryLabel = new Label {
                    Margin = new Thickness(0d, 10d, 0d, 5d),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = "WorkSansRegular400",
                    FontSize = 16d
                };
                countryLabel.SetBinding(Label.TextProperty, "CountryName");
                countryLabel.SetBinding(Label.TextColorProperty, "SelectedGenderTextColor");

                var radioImage = new Image {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 16d
                };
                radioImage.SetBinding(Image.SourceProperty, "RadioImage");

                var row = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(10d, 0d, 16d, 0d)
                };
                // Only taps on this row fire the command; taps on the separator below it do not.
                row.GestureRecognizers.Add(tap);
                row.Children.Add(countryLabel);
                row.Children.Add(radioImage);

                var separator = new BoxView {
                    HeightRequest = 1d,
                    BackgroundColor = new Color(0.9137254953384399, 0.9137254953384399, 0.9137254953384399, 1d),
                    Margin = new Thickness(8d, 0d, 8d, 0d)
                };

                var container = new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                container.Children.Add(row);
                container.Children.Add(separator);

                cell.View = container;
                return cell;
            }

            private object FindResource(string key) {
                foreach (var parent in parentValues) {
                    // At each level, an element's own Resources are checked before a bare
                    // ResourceDictionary entry.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
                        return dictionaryValue;
                }
                // Application-wide resources are used only after every entry in parentValues has
                // missed.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }

            private object FindReference(string name) {
                foreach (var parent in parentValues) {
                    if (parent is Element element) {
                        var found = element.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }
        }
    }
}
