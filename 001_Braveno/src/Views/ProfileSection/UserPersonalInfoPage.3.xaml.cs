/*
 * Builds the row shown for each gender choice in the page's list. The root field must point to the
 * owning page before LoadDataTemplate runs, because the colour lookup and the tap command binding
 * both go through it. Each built cell gets its item as binding context and reads the label text,
 * text colour, radio image, image height and separator visibility from that item.
 */
using Xamarin.Forms;
using Braveno.Controls;

namespace Braveno.Views.ProfileSection {
    public partial class UserPersonalInfoPage : ContentPage {
        private sealed class GenderCellTemplate {
            internal UserPersonalInfoPage root;

            internal object LoadDataTemplate() {
                var cell = new CustomViewCell();

                object whiteColor;
                // Looks in the page's own resources first and falls back to the application-wide
                // dictionary, so a page-level WhiteColor overrides the global one.
                if (!root.Resources.TryGetValue("WhiteColor", out whiteColor))
                    whiteColor = Application.Current.Resources["WhiteColor"];
                cell.SelectedItemBackgroundColor = (Color)whiteColor;

                var outerLayout = new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var rowLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(10, 0, 16, 0)
                };

                var tapGesture = new TapGestureRecognizer();
                // The item is the cell's binding context, so the command is taken from the
                // genderList element's BindingContext rather than from the item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.SelectedGenderCommand", source: root.FindByName<object>("genderList")));
                // The "." path passes the tapped item itself to SelectedGenderCommand, which tells
                // the command which gender was chosen.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                rowLayout.GestureRecognizers.Add(tapGesture);

                var nameLabel = new Label {
                    Margin = new Thickness(0, 10, 0, 5),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = "WorkSansRegular400",
                    FontSize = 16
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("name"));
                nameLabel.SetBinding(Label.TextColorProperty, new Binding("SelectedGenderTextColor"));
                rowLayout.Children.Add(nameLabel);

                var radioImage = new Image {
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                radioImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("ImageHeight"));
                radioImage.SetBinding(Image.SourceProperty, new Binding("RadioImage"));
                rowLayout.Children.Add(radioImage);

                outerLayout.Children.Add(rowLayout);

                var separator = new BoxView {
                    HeightRequest = 1.0,
                    BackgroundColor = new Color(0.9137254953384399, 0.9137254953384399, 0.9137254953384399, 1.0),
                    Margin = new Thickness(8, 0, 8, 0)
                };
                // Visibility comes from each item, so the item decides whether its row shows a
                // divider.
                separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSeparatorLineVisible"));
                outerLayout.Children.Add(separator);

                cell.View = outerLayout;
                return cell;
            }
        }
    }
}
