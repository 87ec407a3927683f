/*
 * Runs the sign-in screen: a phone entry, an email entry and a four-box one-time-code entry, all
 * driving a view model named vm that holds colors, flags and the expected code. The constructor
 * wires the digit entries into their frames and sets up the country list, and OnAppearing resets
 * borders and button colors each time the page shows. The four TextChanged handlers form a chain
 * that moves focus forward as boxes fill and back as they empty, with the fourth handler comparing
 * the joined digits against vm.VerificationCode. The unfocus handlers check phone length and email
 * format and hand valid input to vm.ChekPhoneNumber.
 */
using Braveno.Controls;
using Braveno.Utility;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Entry = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Entry;
namespace Braveno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
            // Each digit entry is placed as the Content of its matching frame, so the frames'
            // BorderColor set by the handlers below outlines the right box.
            otpDigitFrame1.Content= otpDigit1;
            otpDigitFrame2.Content= otpDigit2;
            otpDigitFrame3.Content= otpDigit3;
            otpDigitFrame4.Content= otpDigit4;

            // Gives the view model a reference back to this page, which the view model may use for
            // page-level actions.
            vm.ParentPage = this;
            countryList.ItemTemplate = CreateCountryItemTemplate();
            vm.IsEmailErrorVisible = false;
            // The iOS-specific cursor color applies only when running on iOS; other platforms
            // ignore these calls.
            entryPhone.On<iOS>().SetCursorColor(Color.FromHex("#241F21"));
            otpDigit1.On<iOS>().SetCursorColor(Color.FromHex("#241F21"));
            otpDigit2.On<iOS>().SetCursorColor(Color.FromHex("#241F21"));
            otpDigit3.On<iOS>().SetCursorColor(Color.FromHex("#241F21"));
            otpDigit4.On<iOS>().SetCursorColor(Color.FromHex("#241F21"));

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Sign-in starts enabled only if the view model already holds a mobile number, for
            // example when returning to a page that was filled in earlier.
            if (!string.IsNullOrEmpty(vm.MobileNumber))
            {
                vm.IsSignInEnabled = true;
            }
            else
            {
                vm.IsSignInEnabled = false;
            }
            // Borders and the code button gradient are reset on every appearance, not just the
            // first, so a red error state from an earlier attempt does not carry over.
            otpDigitFrame1.BorderColor = Color.FromHex("#C3CAD2");
            otpDigitFrame2.BorderColor = Color.FromHex("#C3CAD2");
            otpDigitFrame3.BorderColor = Color.FromHex("#C3CAD2");
            otpDigitFrame4.BorderColor = Color.FromHex("#C3CAD2");
            vm.OTPBttonFirstGradient = Color.FromHex("#d4fcf4");
            vm.OTPBttonSecondGradient = Color.FromHex("#e4fcdc");
        }

        private void otpDigit2_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing into box 2 moves focus to box 3, while clearing it, for example by backspace,
            // sends focus back to box 1; boxes 1 and 3 follow the same pattern.
            if (!string.IsNullOrEmpty(otpDigit2.Text))
            {
                otpDigitFrame2.BorderColor = Color.FromHex("#00E4F5");
                otpDigit3.Focus();
                return;
            }
            else
            {
                otpDigitFrame2.BorderColor = Color.FromHex("#C3CAD2");
                otpDigit1.Focus();
                return;
            }
        }
        private void otpDigit3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(otpDigit3.Text))
            {
                otpDigitFrame3.BorderColor = Color.FromHex("#00E4F5");
                otpDigit4.Focus();

            }
            else
            {
                otpDigitFrame3.BorderColor = Color.FromHex("#C3CAD2");
                otpDigit2.Focus();
            }
        }
        private void otpDigit4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(otpDigit4.Text))
            {
                otpDigitFrame4.BorderColor = Color.FromHex("#00E4F5");
                // Focus is released here because box 4 is the end of the chain and there is no
                // next box.
                otpDigit4.Unfocus();

                // The four box texts are joined in order and compared exactly with
                // vm.VerificationCode; for example, digits 1, 2, 3, 4 give "1234", which must
                // equal the stored code character for character.
                if (!vm.VerificationCode.Equals(otpDigit1.Text + otpDigit2.Text + otpDigit3.Text + otpDigit4.Text) || string.IsNullOrEmpty(otpDigit4.Text) || string.IsNullOrEmpty(otpDigit3.Text) || string.IsNullOrEmpty(otpDigit2.Text) || string.IsNullOrEmpty(otpDigit1.Text))
                {
                    // On a mismatch all four frames turn the error color and the submit button is
                    // disabled with its inactive gradient.
                    vm.IsInvalidCodeError = true;
                    otpDigitFrame4.BorderColor = Color.FromHex("#FF4242");
                    otpDigitFrame1.BorderColor = Color.FromHex("#FF4242");
                    otpDigitFrame2.BorderColor = Color.FromHex("#FF4242");
                    otpDigitFrame3.BorderColor = Color.FromHex("#FF4242");
                    vm.IsOtpSubmitButtonEnabled = false;
                    vm.OTPBttonFirstGradient = Color.FromHex("#d4fcf4");
                    vm.OTPBttonSecondGradient = Color.FromHex("#e4fcdc");
                    // The analytics event is sent only on this mismatch path; the matching path
                    // below sends none.
                    vm.amplitude.Track("onboarding_signIn_verification_code_entered", CommonUtils.AmplitudeProperties);
                    return;
                }
                else
                {
                    // On a match the error is cleared, all frames take the filled color and the
                    // submit button is enabled with its active gradient.
                    vm.IsInvalidCodeError = false;
                    otpDigitFrame4.BorderColor = Color.FromHex("#00E4F5");
                    otpDigitFrame1.BorderColor = Color.FromHex("#00E4F5");
                    otpDigitFrame2.BorderColor = Color.FromHex("#00E4F5");
                    otpDigitFrame3.BorderColor = Color.FromHex("#00E4F5");
                    vm.OTPBttonFirstGradient = Color.FromHex("#00E4F5");
                    vm.OTPBttonSecondGradient = Color.FromHex("#D1F505");
                    vm.IsOtpSubmitButtonEnabled = true;
                    
                }
            }
            else
            {
                // Clearing box 4 returns focus to box 3 and drops any earlier error or enabled
                // state, so a corrected code must be completed again to re-check.
                otpDigitFrame4.BorderColor = Color.FromHex("#C3CAD2");
                otpDigit3.Focus();
                vm.IsInvalidCodeError = false;
                vm.OTPBttonFirstGradient = Color.FromHex("#d4fcf4");
                vm.OTPBttonSecondGradient = Color.FromHex("#e4fcdc");
                vm.IsOtpSubmitButtonEnabled = false;
            }

        }
        private void otpDigit1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(otpDigit1.Text))
            {
                otpDigit2.Focus();
                otpDigitFrame1.BorderColor = Color.FromHex("#00E4F5");
            }
            else
            {
                otpDigitFrame1.BorderColor = Color.FromHex("#C3CAD2");
                // Box 1 has no earlier box, so an empty box 1 keeps focus on itself.
                otpDigit1.Focus();
            }
        }

        /// <summary>
        /// Any exception while updating the view model is caught and logged, so leaving the phone
        /// field never crashes the page.
        /// </summary>
        private void entryPhone_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(entryPhone.Text))
                {
                    vm.IsPhoneLabelVisible = true;
                    // Only text longer than 10 characters is passed on to vm.ChekPhoneNumber; for
                    // example, 10 characters take the else branch, which disables sign-in and
                    // clears the phone error.
                    if (entryPhone.Text.Length > 10)
                    {
                        vm.ChekPhoneNumber();
                    }
                    else
                    {
                        vm.GradientFirstColor = Color.FromHex("#d4fcf4");
                        vm.GradientSecondColor = Color.FromHex("#e4fcdc");
                        vm.PhoneNumberBorderColor = Color.FromHex("#C3CAD2");
                        vm.IsSignInEnabled = false;
                        vm.PhoneNumberBorderColor = Color.FromHex("C3CAD2");
                        vm.IsPhoneErrorVisible = false;
                        vm.SignInButtonColor = Color.FromHex("#C3CAD2");
                    }
                }
                else
                {
                    // An empty field hides both the phone label and its error message.
                    vm.IsPhoneLabelVisible = false;
                    vm.IsPhoneErrorVisible = false;
                }
            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog("entryPhone_Unfocused", ex);
            }
        }
        private void entryEmail_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (emailText.Text!= null && emailText.Text.Count() > 0 && !string.IsNullOrEmpty(emailText.Text))
                {
                    string EmailPattern = @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";
                    // The match is case-insensitive and limited to 250 ms; a timeout raises an
                    // exception that the catch below logs.
                    if (!Regex.IsMatch(emailText.Text, EmailPattern, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                    {
                        vm.IsEmailErrorVisible = true;
                        vm.IsSignInEnabled = false;
                        vm.GradientFirstColor = Color.FromHex("#d4fcf4");
                        vm.GradientSecondColor = Color.FromHex("#e4fcdc");
                        vm.EmailBorderColor = Color.FromHex("#FF4242");
                    }
                    else
                    {
                        // A well-formed email is handed on to the same vm.ChekPhoneNumber check
                        // used for the phone field.
                        vm.ChekPhoneNumber();
                    }
                }
                else
                {
                    // When the email field is empty, the sign-in button takes its active gradient,
                    // the error text is hidden and sign-in is enabled.
                    vm.GradientFirstColor = Color.FromHex("#00E4F5");
                    vm.GradientSecondColor = Color.FromHex("#D1F505");
                    errorText.IsVisible = false;
                    vm.IsSignInEnabled = true;

                }
            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog("entryEmail_Unfocused", ex);
            }

        }

    }
}
