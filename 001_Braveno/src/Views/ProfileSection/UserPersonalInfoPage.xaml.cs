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
                LogManager.Savelog("OnBackButtonPressed", ex);
            }
            // False lets the default back navigation run, even if the view model call threw.
            return false;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            vm.isPickerUsed = true;
            // BirthDate must be exactly MM/dd/yyyy, e.g. "07/04/1990"; null or any other form
            // throws here, uncaught.
            datePicker.Date = Convert.ToDateTime(DateTime.ParseExact(vm.BirthDate, "MM/dd/yyyy", CultureInfo.InvariantCulture));
            datePicker.Focus();
        }
    }
}
