/*
 * Code-behind for a personal info page. The constructor gives the state, gender and country lists
 * their item templates and asks the view model to load personal info. The back button hands off to
 * the view model, and a tap opens the date picker on the stored birth date.
 */
using System;
using System.Globalization;
using Braveno.AppLog;
using Braveno.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ProfileSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserPersonalInfoPage : ContentPage
    {
        public UserPersonalInfoPage()
        {
            InitializeComponent();
            stateList.ItemTemplate = CreateStateItemTemplate();
            // Each gender cell template gets this page as its root.
            genderList.ItemTemplate = new DataTemplate(new GenderCellTemplate { root = this }.LoadDataTemplate);
            countryList.ItemTemplate = new DataTemplate(() => new ch { parentValues = new object[] { this } }.LoadDataTemplate());
            vm.GetPersonalInfo();
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                vm.BackButtonClick();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a failing view model never stops the
                // back press.
                LogManager.Savelog("OnBackButtonPressed", ex);
            }
            // Returning false lets the platform carry out its default back navigation after
            // BackButtonClick.
            return false;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            vm.isPickerUsed = true;
            // A BirthDate in MM/dd/yyyy, e.g. "07/04/1990", opens the picker on it; with none
            // stored yet, or in another form, the picker keeps its own date.
            if (DateTime.TryParseExact(vm.BirthDate, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var birthDate))
                datePicker.Date = birthDate;
            // Focusing the DatePicker brings up its date selection.
            datePicker.Focus();
        }
    }
}
