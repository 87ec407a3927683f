/*
 * Builds a season picker page whose list rows are constructed in code. The constructor puts the
 * row template on seasonList before setting the view model as binding context. Each row's tap
 * sends its own season item to the view model's SelectedSeasonCommand, and its text color and
 * image are bound to properties of that item.
 */
using Braveno.Controls;
using Braveno.Models;
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    public partial class SelectSeasonAndEpisode : ContentPage
    {
        public SelectSeasonAndEpisode(DataSource Item)
        {
            InitializeComponent();
            // seasonList only exists once InitializeComponent has run, so the template must be
            // assigned after it.
            seasonList.ItemTemplate = CreateSeasonItemTemplate();

            var viewModel = new SelectSeasonAndEpisodeViewModel(Item);

            BindingContext = viewModel;
        }

        private DataTemplate CreateSeasonItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // The highlight color is looked up in the page's resources first and in the
                // application's resources otherwise.
                var cell = new CustomViewCell
                {
                    SelectedItemBackgroundColor = (Color)(Resources.TryGetValue("WhiteColor", out var whiteColor)
                        ? whiteColor
                        : Application.Current.Resources["WhiteColor"])
                };

                var layout = new StackLayout { Orientation = StackOrientation.Horizontal };

                var tap = new TapGestureRecognizer();
                // A row's binding context is its season item, so this binding uses seasonList as
                // source to reach the page's view model.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectedSeasonCommand", source: seasonList));
                // The "." path passes the row's whole item as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                layout.GestureRecognizers.Add(tap);

                var nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 16,
                    FontFamily = "WorkSansRegular400"
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.SetBinding(Label.TextColorProperty, "SelectedSeasonTextColor");
                layout.Children.Add(nameLabel);

                var radioImage = new Image
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 16,
                    VerticalOptions = LayoutOptions.Center
                };
                radioImage.SetBinding(Image.SourceProperty, "RadioImage");
                layout.Children.Add(radioImage);

                cell.View = layout;
                return cell;
            });
        }
    }
}
