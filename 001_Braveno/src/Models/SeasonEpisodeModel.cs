/*
 * Bindable season or episode option. Id, Name and EpisodeName are plain values, while the two text
 * colors and the radio image notify when changed.
 */
using Braveno.ViewModel;
using Xamarin.Forms;

namespace Braveno.Models
{
    public class SeasonEpisodeModel:BaseViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string EpisodeName { get; set; }
        /// <summary>
        /// The season and episode colors are separate properties. Setting one option's color does
        /// not reset any other, so the caller must restore the previously chosen option itself.
        /// </summary>
        private Color selectedSeasonTextColor;
        public Color SelectedSeasonTextColor
        {
            get => selectedSeasonTextColor;
            set
            {
                selectedSeasonTextColor = value;
                OnPropertyChanged("SelectedSeasonTextColor");
            }
        }
        private Color selectedEpisodeTextColor;
        public Color SelectedEpisodeTextColor
        {
            get => selectedEpisodeTextColor;
            set
            {
                selectedEpisodeTextColor = value;
                OnPropertyChanged("SelectedEpisodeTextColor");
            }
        }


        private ImageSource radioImage;
        public ImageSource RadioImage
        {
            get => radioImage;
            set
            {
                radioImage = value;
                OnPropertyChanged("RadioImage");
            }
        }
    }
}
