/*
 * Builds a page listing seasons or episodes as tappable rows, each row showing an item's Name,
 * EpisodeName and RadioImage in a fixed-width horizontal layout. Tapping a row invokes the
 * SelectedEpisodeCommand reached through the list's binding context, which the constructor sets to
 * the page, passing the row's item. IsSeason only changes the heading text.
 */
using System.Collections.Generic;
using Braveno.Controls;
using Braveno.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    public partial class SelectSeasonAndEpisode : ContentPage
    {

        public SelectSeasonAndEpisode(List<SelectItems> seasoneposide,bool IsSeason)
        {
            InitializeComponent();

            Title = "Marvelous Mrs, Maisel";
            DataTemplate template = new DataTemplate(() =>
            {
                StackLayout contentView = new StackLayout { Orientation = StackOrientation.Horizontal };
                var selectiotem = new TapGestureRecognizer();
                // The source is the list rather than the row, because the row's own context is its
                // SelectItems item; the path then reaches through the list's BindingContext to
                // find the command.
                selectiotem.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(
                    path: "BindingContext.SelectedEpisodeCommand", source: this.epiosdeList));
                // The "." path passes the whole row item, not one of its properties, as the
                // command parameter.
                selectiotem.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                contentView.GestureRecognizers.Add(selectiotem);
                var label = new Label { HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, WidthRequest = 70 };
                label.SetBinding(Label.TextProperty, "Name");
                // Both labels bind their color to the same item property, so one value recolors
                // the whole row.
                label.SetBinding(Label.TextColorProperty, "SelectedEpisodeTextColor");
                label.FontSize = 12;
                label.FontFamily = "WorkSansRegular600";
                contentView.Children.Add(label);
                var date = new Label { HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, WidthRequest = 305 ,Margin=new Thickness(0,0,0,0)};
                date.SetBinding(Label.TextProperty, "EpisodeName");
                date.SetBinding(Label.TextColorProperty, "SelectedEpisodeTextColor");
                date.FontSize = 16;
                date.FontFamily = "WorkSansRegular400";
                contentView.Children.Add(date);

                var selectiom = new Image { HeightRequest = 16, VerticalOptions = LayoutOptions.Center };
                selectiom.SetBinding(Image.SourceProperty, "RadioImage");
                contentView.Children.Add(selectiom);

                object whiteColor;
                // Page-level resources are checked first, then the application's resources.
                if (!Resources.TryGetValue("WhiteColor", out whiteColor))
                {
                    Application.Current.Resources.TryGetValue("WhiteColor", out whiteColor);
                }

                return new CustomViewCell
                {
                    SelectedItemBackgroundColor = (Color)whiteColor,
                    View = contentView
                };
            });

            epiosdeList.BindingContext = this;
            episodes = seasoneposide;
            epiosdeList.ItemTemplate = template;
            if (IsSeason)
            {
                title.Text = "Select Season";
            }
            else
            {
                title.Text = "Select Episode";
            }
        }

        /// <summary>
        /// The template binds Name, EpisodeName, RadioImage and SelectedEpisodeTextColor; Id and
        /// IMDB are not bound.
        /// </summary>
        public class SelectItems        
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string RadioImage { get; set; }
            public Color SelectedEpisodeTextColor { get; set; }
            public string IMDB { get; set; }
            public string EpisodeName { get; set; }
        }
    }
}
