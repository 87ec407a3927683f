/*
 * Drives a sign-up screen with a phone entry, an email entry and four single-character code boxes,
 * and writes the resulting state (enable flags, error flags, border and gradient colors) onto vm
 * or straight onto the controls. Unfocus handlers validate phone and email, and hand phone numbers
 * longer than ten characters to vm.ChekPhoneNumber. The code boxes chain focus forward when filled
 * and backward when cleared. The fourth box compares the joined digits with vm.VerificatioCode.
 * Exceptions in the unfocus handlers are logged through LogManager.Savelog and swallowed.
 */
using Braveno.AppLog;
using Braveno.ViewModel;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Braveno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPage : ContentPage
    {
        public SignUpPage()
        {
            InitializeComponent();
            countryList.ItemTemplate = CreateCountryItemTemplate();
            // The email error label starts hidden and is shown only by emailText_Unfocused when a
            // non-empty email fails the pattern.
            errorText.IsVisible = false;


            // SetCursorColor is an iOS platform-specific setting; on other platforms these calls
            // have no visible effect.
            entryPhone.On<iOS>().SetCursorColor(Color.FromHex("#241F21"));
            otpDigit1.On<iOS>().SetCursorColor(Color.FromHex("#241F21"));
            otpDigit2.On<iOS>().SetCursorColor(Color.FromHex("#241F21"));
            otpDigit3.On<iOS>().SetCursorColor(Color.FromHex("#241F21"));
            otpDigit4.On<iOS>().SetCursorColor(Color.FromHex("#241F21"));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // check if phone number was already entered.
            if (!string.IsNullOrEmpty(vm.PhoneNumber))
            {
                // A phone number already held by vm, for example when the page is shown again,
                // keeps Next enabled and leaves the gradient colors as they were.
                vm.IsNextButtonEnabled = true;
            }
            else
            {
                vm.IsNextButtonEnabled = false;
                vm.GradientFirstColor = Color.FromHex("#d4fcf4");
                vm.GradientSecondColor = Color.FromHex("#e4fcdc");
            }
            
            // otp frame
            otpDigitFrame1.BorderColor = Color.FromHex("#C3CAD2");
            // Every appearance resets all four code frames to the neutral grey, so red or
            // highlight borders from an earlier attempt do not carry over.
            otpDigitFrame2.BorderColor = Color.FromHex("#C3CAD2");
            otpDigitFrame3.BorderColor = Color.FromHex("#C3CAD2");
            otpDigitFrame4.BorderColor = Color.FromHex("#C3CAD2");

            vm.OTPBttonFirstGradient = Color.FromHex(" #d4fcf4");
            vm.OTPBttonSecondGradient = Color.FromHex("#e4fcdc");
        }

        //Entry Otp digit2 Text value changed
        private void otpDigit2_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A filled box is highlighted and passes focus to box 3, while clearing it turns it
            // grey and moves focus back to box 1, so deleting digits walks the cursor backwards.
            if (!string.IsNullOrEmpty(otpDigit2.Text))
            {
                otpDigitFrame2.BorderColor = Color.FromHex("#00E4F5");
                otpDigit3.Focus();
            }
            else
            {
                otpDigitFrame2.BorderColor = Color.FromHex("#C3CAD2");
                otpDigit1.Focus();
            }
        }

        //Entry Otp digit3 Text value changed
        private void otpDigit3_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same chaining as box 2, one position later: forward to box 4 when filled, back to
            // box 2 when cleared.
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

        //Entry Otp digit4 Text value changed
        private void otpDigit4_TextChanged(object sender, TextChangedEventArgs e)
        {
            //otp digit4 text not null
            if (!string.IsNullOrEmpty(otpDigit4.Text))
            {
                otpDigitFrame4.BorderColor = Color.FromHex("#00E4F5");
                // Losing focus on the last box ends entry before the code is checked.
                otpDigit4.Unfocus();

                //Invalid entered otp 
                if (!vm.VerificatioCode.Equals(otpDigit1.Text + otpDigit2.Text + otpDigit3.Text+ otpDigit4.Text)
                        || string.IsNullOrEmpty(otpDigit4.Text) || string.IsNullOrEmpty(otpDigit3.Text)
                        || string.IsNullOrEmpty(otpDigit2.Text) || string.IsNullOrEmpty(otpDigit1.Text))
                {
                   
                    // On a mismatch all four frames turn red, and the code button is disabled with
                    // the pale gradient.
                    vm.IsInvalidCodeError = true;
                    otpDigitFrame4.BorderColor = Color.FromHex("#FF4242");
                    otpDigitFrame1.BorderColor = Color.FromHex("#FF4242");
                    otpDigitFrame2.BorderColor = Color.FromHex("#FF4242");
                    otpDigitFrame3.BorderColor = Color.FromHex("#FF4242");
                    vm.IsNextOTPButtonEnabled = false;
                    vm.OTPBttonFirstGradient = Color.FromHex("#d4fcf4");
                    vm.OTPBttonSecondGradient = Color.FromHex("#e4fcdc");
                }
                //valid entered otp 
                else
                {
                    // On a match all four frames take the highlight color, and the code button
                    // gets the bright gradient and is enabled.
                    vm.IsInvalidCodeError = false;
                    otpDigitFrame4.BorderColor = Color.FromHex("#00E4F5");
                    otpDigitFrame1.BorderColor = Color.FromHex("#00E4F5");
                    otpDigitFrame2.BorderColor = Color.FromHex("#00E4F5");
                    otpDigitFrame3.BorderColor = Color.FromHex("#00E4F5");

                    // next button enabled condition
                    vm.OTPBttonFirstGradient = Color.FromHex("#00E4F5");
                    vm.OTPBttonSecondGradient = Color.FromHex("#D1F505");
                    vm.IsNextOTPButtonEnabled = true;
                    
                }
            }
            else
            {
                // Clearing the last box returns focus to box 3 and drops any invalid-code error,
                // because the code is now incomplete. The button goes back to disabled and pale.
                otpDigitFrame4.BorderColor = Color.FromHex("#C3CAD2");
                otpDigit3.Focus();
                
                // next button disabled condition
                vm.IsInvalidCodeError = false;
                vm.OTPBttonFirstGradient = Color.FromHex("#d4fcf4");
                vm.OTPBttonSecondGradient = Color.FromHex("#e4fcdc");
                vm.IsNextOTPButtonEnabled = false;
            }
        }

        //Entry Otp digit1 Text value changed
        private void otpDigit1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(otpDigit1.Text))
            {
                // Focus moves on before the border is set, unlike the other boxes, which set the
                // border first.
                otpDigit2.Focus();
                otpDigitFrame1.BorderColor = Color.FromHex("#00E4F5");
            }
            else
            {
                otpDigitFrame1.BorderColor = Color.FromHex("#C3CAD2");
                // Box 1 has no earlier box, so clearing it keeps focus on itself.
                otpDigit1.Focus();
            }
        }

        // phone number entry unfocused event handler
        private void entryPhone_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // An empty phone entry only hides the phone label and leaves every other flag and
                // color unchanged.
                if (!string.IsNullOrEmpty(entryPhone.Text))
                {
                    vm.IsPhoneLabelVisible = true;
                    // Only more than ten characters reach vm.ChekPhoneNumber. An 11-character
                    // entry is checked; a 10-character one takes the else branch, which clears the
                    // error, resets the border and disables Next.
                    if (entryPhone.Text.Length > 10)
                    {
                        vm.ChekPhoneNumber();
                    }

                    else
                    {
                        vm.PhoneNumberBorderColor = Color.FromHex("#C3CAD2");
                        vm.GradientFirstColor = Color.FromHex("#d4fcf4");
                        vm.GradientSecondColor = Color.FromHex("#e4fcdc");
                        vm.IsPhoneErrorVisible = false;
                        vm.IsNextButtonEnabled = false;
                    }

                }
                else
                {
                    vm.IsPhoneLabelVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged under the handler's name and swallowed, leaving whatever
                // flags were already set.
                LogManager.Savelog(nameof(entryPhone_Unfocused), ex);
            }

        }

        // email text entry unfocused event handler
        private void emailText_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Count() counts the string's characters, so this is a non-empty test.
                if (emailText.Text != null && emailText.Text.Count() > 0)
                {

                    // The match is case-insensitive with a 250 ms timeout. A timeout throws, and
                    // the catch below logs it without changing any state.
                    if (!Regex.IsMatch(emailText.Text, @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                    @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                              RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                    {
                        errorText.IsVisible = true;
                        vm.IsNextButtonEnabled = false;
                        vm.GradientFirstColor = Color.FromHex("#d4fcf4");
                        vm.GradientSecondColor = Color.FromHex("#e4fcdc");
                        vm.EmailBorderColor = Color.FromHex("#FF4242");
                    }
                    else
                    {
                        errorText.IsVisible = false;
                        vm.EmailBorderColor = Color.FromHex("#C3CAD2");
                        // A valid email does not enable Next by itself. It re-runs the phone check
                        // when the phone is over ten characters, so the phone check decides the
                        // button state.
                        if (entryPhone.Text.Length > 10)
                        {
                            vm.ChekPhoneNumber();
                        }
                    }
                }
                else if (entryPhone.Text != null && entryPhone.Text.Length > 10)
                {
                    vm.GradientFirstColor = Color.FromHex("#00E4F5");
                    vm.GradientSecondColor = Color.FromHex("#D1F505");
                    errorText.IsVisible = false;
                    vm.IsNextButtonEnabled = true;

                }
                else
                {
                    // With no email and a phone of ten characters or fewer, Next stays disabled
                    // and pale.
                    errorText.IsVisible = false;
                    vm.IsNextButtonEnabled = false;
                    vm.GradientFirstColor = Color.FromHex("#d4fcf4");
                    vm.GradientSecondColor = Color.FromHex("#e4fcdc");
                }
            }
            catch (Exception ex)
            {
                // Logged under this handler's name. A failure part-way leaves earlier assignments
                // in place.
                LogManager.Savelog(nameof(emailText_Unfocused), ex);
            }
        }
    }
}
