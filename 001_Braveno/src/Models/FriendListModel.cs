/*
 * Bindable row for a friend list: auto-properties carry the friend's id, name, nickname, phone,
 * friendship flag and status text, while ShowTextColor, CheckBoxImage, InitailNameFame and
 * ImageHeight call OnPropertyChanged from BaseViewModel on every set so a bound view refreshes.
 */
using Braveno.ViewModel;
using System.Drawing;

namespace Braveno.Models
{
    public class FriendListModel : BaseViewModel
    {
        /// <summary>
        /// These auto-properties call no change notification, so edits made after binding are not
        /// pushed to the view.
        /// </summary>
        public int FriendId { get; set; }
        public string FriendName { get; set; }
        public string Nickname { get; set; }
        public string PhoneNumber { get; set; }
        public bool IsFriend { get; set; }
        public string BackGroundIcon { get; set; }
        public string FriendStatusLabel { get; set; }
        public char  FriendInitailName { get; set; }
        string checkBoxImage;

        /// <summary>
        /// Starts black; the setter calls OnPropertyChanged even when the new color equals the old
        /// one.
        /// </summary>
        Color showTextColor = Color.Black;

        public Color ShowTextColor
        {
            get => showTextColor;
            set
            {
                showTextColor = value;
                OnPropertyChanged(nameof(ShowTextColor));
            }
        }

        public string CheckBoxImage
        {
            get { return checkBoxImage; }

            set
            {
                checkBoxImage = value;

                OnPropertyChanged(nameof(CheckBoxImage));
            }
        }

        string initailNameFame;

        public string InitailNameFame
        {
            get { return initailNameFame; }

            set
            {
                initailNameFame = value;
                OnPropertyChanged(nameof(InitailNameFame));
            }
        }

        /// <summary>
        /// Stays 14 until a caller assigns another height.
        /// </summary>
        private double imageHeight = 14;

        public double ImageHeight
        {
            get => imageHeight;
            set
            {
                imageHeight = value;
                OnPropertyChanged(nameof(ImageHeight));
            }
        }
    }
}
