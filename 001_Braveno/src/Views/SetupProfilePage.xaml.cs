/*
 * Collects a new user's profile on one page: screen name, birth date, gender, state, country and
 * email. The handlers below check what the user has entered and report the result only through the
 * shared view model `vm`. They set error flags, the Next and Save button states and the gradient
 * and border colors. The screen-name and date handlers both turn the gradient bright and enable
 * Next when their checks pass, or dim it and disable Next when they fail. Each handler catches its
 * own exceptions and logs them under its own name.
 */
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.ViewModel;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    /// <summary>
    /// SetupProfilePage
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupProfilePage : ContentPage
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is date selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is date selected; otherwise, <c>false</c>.
        /// </value>
        private bool isDateSelected { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetupProfilePage"/> class.
        /// </summary>
        public SetupProfilePage()
        {
            InitializeComponent();
            // Birth dates run from 1940-01-01 to now; the date handler below checks the same 1940
            // floor again.
            dateText.MaximumDate = DateTime.Now;
            dateText.MinimumDate = new DateTime(1940, 01, 01);
            genderList.ItemTemplate = CreateGenderItemTemplate();
            stateList.ItemTemplate = CreateStateItemTemplate();
            // The country template gets this page in its parentValues.
            countryList.ItemTemplate = new DataTemplate(() => new at { parentValues = new object[] { this } }.LoadDataTemplate());
            screenNameText.TextChanged += ScreenNameText_TextChanged;
            screenNameText.Focus();
            // Starts with the email error hidden, before any email has been checked.
            vm.IsEmailErrorVisible = false;
        }

        /// <summary>
        /// Blocks the hardware back button on this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the press, so the hardware back button cannot leave this
            // page.
            return true;
        }
        private async void screenNameText_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Null or empty text takes the else branch, which dims the gradient and disables
                // Next.
                if (screenNameText.Text != null && screenNameText.Text.Count() > 0)
                {
                    var maxValue = screenNameText.Text.Count();
                    // Text is trimmed, then cut to its first 20 characters, so a 25-character name
                    // keeps only 20.
                    if (maxValue > 20)
                    {
                        // Task.Yield lets the current TextChanged event return before Text is
                        // reassigned.
                        await Task.Yield();
                        screenNameText.Text = screenNameText.Text.Trim().Substring(0, 20);
                    }
                    // Removes every space, so "ab cd" becomes "abcd".
                    if (screenNameText.Text.Where(x => x == ' ').Count() > 0)
                    {
                        string strt = screenNameText.Text;
                        await Task.Yield();
                        screenNameText.Text = strt.Replace(" ", "");
                    }

                    // Check alphanumeric characters only...
                    var regexItem = new Regex("^[a-zA-Z0-9]*$");
                    // Only the last character is dropped, so "abc!" becomes "abc".
                    if (!regexItem.IsMatch(screenNameText.Text))
                    {
                        await Task.Yield();
                        screenNameText.Text = screenNameText.Text.Substring(0, screenNameText.Text.Length - 1);
                    }

                    await Task.Yield();
                    // Any non-empty text clears the screen-name error, whatever was stripped
                    // above.
                    vm.IsScreenNameErrorVisible = false;
                    vm.GradientFirstColor = Color.FromHex("#00E4F5");
                    vm.GradientSecondColor = Color.FromHex("#D1F505");
                    vm.ScreenNameEntryBorderColor = Color.FromHex("#000");
                    vm.IsNextButtonEnable = true;

                }
                else
                {
                    await Task.Yield();
                    vm.GradientSecondColor = Color.FromHex("#d4fcf4");
                    vm.GradientFirstColor = Color.FromHex("#e4fcdc");
                    vm.ScreenNameEntryBorderColor = Color.LightGray;
                    vm.IsNextButtonEnable = false;

                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the entry keeps whatever text it had
                // when the error occurred.
                LogManager.Savelog(nameof(screenNameText_TextChanged), ex);
            }
        }

        private void CustomDatePicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Location and Gender must differ from their resource placeholder texts, and the
                // date must be on or after 1940-01-01.
                if (vm.Location != AppResource.StateText && vm.Gender != AppResource.Gender && vm.BirthDate >= new DateTime(1940, 01, 01))
                {
                    // The date must be strictly before today, so today's date does not enable
                    // Next; a visible screen-name error also blocks it.
                    if (vm.BirthDate.Date < DateTime.Today && !(vm.IsScreenNameErrorVisible))
                    {
                        vm.GradientFirstColor = Color.FromHex("#00E4F5");
                        vm.GradientSecondColor = Color.FromHex("#D1F505");
                        vm.BirthDateEntryColor = Color.FromHex("#000");
                        vm.IsNextButtonEnable = true;
                    }
                    else
                    {
                        if (vm.BirthDate >= new DateTime(1940, 01, 01))
                        {
                            if (vm.BirthDate.Date < DateTime.Today)
                            {
                                // Otherwise a valid past date is shown as the picker's placeholder
                                // in MM/dd/yyyy form.
                                dateText.Placeholder = vm.BirthDate.ToString("MM/dd/yyyy");
                            }
                        }
                    }
                }
                else
                {
                    // Any failed check in the outer condition dims the gradient and disables Next.
                    vm.GradientSecondColor = Color.FromHex("#d4fcf4");
                    vm.GradientFirstColor = Color.FromHex("#e4fcdc");
                    vm.BirthDateEntryBorderColor = Color.LightGray;
                    vm.IsNextButtonEnable = false;

                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(CustomDatePicker_PropertyChanged), ex);
            }
        }
        private void emailText_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // An empty email hides the error but leaves IsSaveButtonDisable as it was.
                if (emailText.Text != null && emailText.Text.Count() > 0)
                {
                    //Add Regex rule to validate the email.
                    var regexItem = new Regex(@"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
                    // The pattern matches case-insensitively with a 250 ms limit; a timeout throws
                    // and is logged by the catch below.
                    if (!regexItem.IsMatch(emailText.Text))
                    {
                        // A failed match shows the error and disables Save; a match clears both.
                        vm.IsEmailErrorVisible = true;
                        vm.IsSaveButtonDisable = true;
                    }
                    else
                    {
                        vm.IsEmailErrorVisible = false;
                        vm.IsSaveButtonDisable = false;
                    }
                }
                else
                {
                    vm.IsEmailErrorVisible = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(emailText_Unfocused), ex);
            }
        }
    }
}
