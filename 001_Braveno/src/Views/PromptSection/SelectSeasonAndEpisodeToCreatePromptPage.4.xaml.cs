/*
 * Builds one row cell for an episode list, laid out horizontally as a short name label, a wider
 * episode-name label and a radio image, each bound to a property of the row's item. Before
 * building the row, it walks parentValues in order, stopping at the first hit, to find the
 * "WhiteColor" resource and the element named "epiosdeList". Tapping the row runs that element's
 * SelectedEpisodeCommand with the row item as the parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Braveno.Views.PromptSection
{
    [global::Xamarin.Forms.Xaml.XamlFilePath("Views\\PromptSection\\SelectSeasonAndEpisodeToCreatePromptPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SelectSeasonAndEpisodeToCreatePromptPage : global::Xamarin.Forms.ContentPage
    {
        private sealed partial class bq
        {
            internal object LoadDataTemplate()
            {
                var cell = new global::Braveno.Controls.CustomViewCell();
                // Gives the cell a fresh name scope of its own, separate from the page's.
                NameScope.SetNameScope(cell, new NameScope());

                object whiteColor = null;
                // The nearest parent that defines the resource wins, so a local override shadows
                // the application-wide value.
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources.TryGetValue("WhiteColor", out whiteColor))
                        break;
                }
                if (whiteColor == null)
                    Application.Current.Resources.TryGetValue("WhiteColor", out whiteColor);
                // WhiteColor must exist in a parent or in the application resources as a Color, or
                // this unboxing cast throws.
                cell.SelectedItemBackgroundColor = (Color)whiteColor;

                object episodeList = null;
                foreach (var parent in parentValues)
                {
                    // If no parent scope holds that name, episodeList stays null.
                    if (parent is BindableObject bindable && (episodeList = NameScope.GetNameScope(bindable)?.FindByName("epiosdeList")) != null)
                        break;
                }

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var tapGesture = new TapGestureRecognizer();
                // The command is read from the list's BindingContext because the row's own
                // BindingContext is the item, not the view model that owns the command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectedEpisodeCommand", source: episodeList));
                // The "." path passes the whole row item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                layout.GestureRecognizers.Add(tapGesture);

                var nameLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = 70,
                    FontSize = 12,
                    FontFamily = "WorkSansRegular600"
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                // Both labels bind to the same color property, so a selection change recolors both
                // texts together.
                nameLabel.SetBinding(Label.TextColorProperty, "SelectedEpisodeTextColor");
                layout.Children.Add(nameLabel);

                var episodeNameLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = 305,
                    Margin = new Thickness(0, 0, 0, 0),
                    FontSize = 16,
                    FontFamily = "WorkSansRegular400"
                };
                episodeNameLabel.SetBinding(Label.TextProperty, "EpisodeName");
                episodeNameLabel.SetBinding(Label.TextColorProperty, "SelectedEpisodeTextColor");
                layout.Children.Add(episodeNameLabel);

                var radioImage = new Image
                {
                    HeightRequest = 16,
                    VerticalOptions = LayoutOptions.Center
                };
                radioImage.SetBinding(Image.SourceProperty, "RadioImage");
                layout.Children.Add(radioImage);

                cell.View = layout;
                return cell;
            }
        }
    }
}
