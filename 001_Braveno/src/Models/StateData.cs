/*
 * Holds one selectable state or country entry for a Xamarin.Forms list, with plain data fields and
 * four display properties. Only the two text colors, the separator visibility and the radio image
 * call OnPropertyChanged when set, so changes to them update bound views. The other
 * auto-properties raise no notification after binding.
 */
using Xamarin.Forms;

namespace Braveno.Models
{
    public class StateData : ViewModel.BaseViewModel
    {
        #region Control Colors
        public Color SelectedStateTextColor
        {
            get
            {
                return selectedStateTextColor;
            }
            set
            {
                // The field is assigned before the notification so that handlers reading
                // SelectedStateTextColor get the new value.
                selectedStateTextColor = value;
                OnPropertyChanged(nameof(SelectedStateTextColor));
            }
        }

        public Color SelectedGenderTextColor
        {
            get
            {
                return selectedGenderTextColor;
            }
            set
            {
                selectedGenderTextColor = value;
                OnPropertyChanged(nameof(SelectedGenderTextColor));
            }
        }
        #endregion

        private Color selectedStateTextColor;
        private Color selectedGenderTextColor;
        private bool isSeparatorLineVisible;
        private ImageSource radioImage;


        public string name
        {
            get;
            set;
        }
        public string StateId

        {
            get;
            set;
        }
        public int CountryId
        {
            get;
            set;
        }
        public string CountryCode
        {
            get;
            set;
        }
        public string Other
        {
            get;
            set;
        }
        public double ImageHeight
        {
            get;
            set;
        }
        public string CountryName
        {
            get;
            set;
        }

        public bool IsSeparatorLineVisible
        {
            get
            {
                return isSeparatorLineVisible;
            }
            set
            {
                isSeparatorLineVisible = value;
                OnPropertyChanged(nameof(IsSeparatorLineVisible));
            }
        }

        public ImageSource RadioImage
        {
            get
            {
                return radioImage;
            }
            set
            {
                radioImage = value;
                OnPropertyChanged(nameof(RadioImage));
            }
        }
        /// <summary>
        /// Both colors start as black. The constructor writes the backing fields directly, so no
        /// change notification is raised during construction. IsSeparatorLineVisible stays false
        /// and RadioImage stays null until they are set.
        /// </summary>
        public StateData()
        {
            selectedStateTextColor = Color.Black;
            selectedGenderTextColor = Color.Black;
        }
    }
}
