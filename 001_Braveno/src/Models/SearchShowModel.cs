/*
 * Search results for shows: SearchShowsModel wraps a list of SearchData rows. In each row the text
 * color, checkbox image and image height notify on change, while the show details are plain
 * auto-properties.
 */
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.ViewModel;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Braveno.Models
{
    public  class SearchShowsModel :IBaseDisposable
    {
        /// <summary>
        /// This property name is lower-case and holds the rows; it is null until assigned.
        /// </summary>
        public List<SearchData> searchData { get; set; }

    }
    public class SearchData : BaseViewModel
    {
        private Color showTextColor;
        public Color ShowTextColor
        {
            get => showTextColor;
            set
            {
                showTextColor = value;
                OnPropertyChanged("ShowTextColor");
            }
        }

        private string checkBoxImage;
        public string CheckBoxImage
        {
            get => checkBoxImage; set
            {
                checkBoxImage = value;
                OnPropertyChanged("CheckBoxImage");
            }
        }
        private double imageHeight;
        public double ImageHeight
        {
            get => imageHeight;
            set
            {
                imageHeight = value;
                OnPropertyChanged("ImageHeight");
            }
        }
        
        public int ShowId { get; set; }
        public string ShowName { get; set; }
        public string PosterURL { get; set; }
        public string Platform { get; set; }
        public bool IsShowClickable { get; set; }
        public bool IsSearchLabelVisible { get; set; }
        public int TvdbId { get; set; }
        public int TotalSeason { get; set; }
        public int TotalEpisode { get; set; }
        public string Overview { get; set; }
        public string ShowType { get; set; }
        public int PromptCount { get; set; }
        /// <summary>
        /// PromptNumberCount is text kept beside the int PromptCount; nothing formats one from the
        /// other.
        /// </summary>
        public string PromptNumberCount { get; set; }
        /// <summary>
        /// IsFamilyBold and IsFamilyRegular are separate flags, so both can be true or both false
        /// at once.
        /// </summary>
        public bool IsFamilyBold { get; set; }
        public bool IsFamilyRegular { get; set; }

        /// <summary>
        /// The constructor writes the backing fields directly, so the starting values Color.Black
        /// and 14 are set without raising notifications. CheckBoxImage stays null until assigned.
        /// </summary>
        public SearchData()
        {
           showTextColor = Color.Black;
            imageHeight = 14;
        }

    }
}
