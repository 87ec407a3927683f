/*
 * Checks prompt text as the user writes it and sets the error and create-button properties the
 * page shows. Losing focus runs a full check: a flagged text either gets a warning only or is
 * blocked, depending on a second service status, and clean text enables creation only within a
 * length range. Typing a space runs a lighter check that can only raise the warning. Neither path
 * lets an exception escape; errors are logged.
 */
using Braveno.AppLog;
using Braveno.Helper;
using static Braveno.Services.MessageAndProfileServices;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.PromptSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WritePromptTextPage : ContentPage
    {
        public WritePromptTextPage()
        {
            InitializeComponent();           
        }

        /// <summary>
        /// checks message which is entered is appropriate or not.
        /// If message is not then the sent button gets disable.
        /// To perform this checking we make call to MessageAndProfileServiceUtil.
        /// </summary>
        private async void CustomEditor_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                var customEditorText = vm.PromptText;
                // When this check is true, the length rule below is skipped entirely, so button
                // state changes only if the prevent status blocks it.
                var isNightFallEnabled = await MessageAndProfileServiceUtil.CheckToxicityThroughNightFall(customEditorText);
                if (isNightFallEnabled)
                {

                    var IsNightFallStatusPrevent = await MessageAndProfileServiceUtil.GetNightfallStatusPrevent();
                    // A false prevent status shows the warning but leaves the create buttons as
                    // they were, so flagged text alone does not block creation.
                    if (IsNightFallStatusPrevent == false)
                    {
                        vm.IsPromptErrorVisible = true;
                        vm.PromptErrorMessage = "Profanity or rude language detected. Consider changing the text.";
                    }
                    else
                    {
                        // The localized message replaces the warning, and the disable/enable pair
                        // flips so only the disabled button shows.
                        vm.IsPromptErrorVisible = true;
                        vm.PromptErrorMessage = AppResource.ProfanityNotAllowedPleaseTryChangingTheTextText;
                        vm.IsCreatePromtDisableVisible = true;
                        vm.IsCreatePromtEnableVisible = false;
                    }
                }
                else
                {
                    // Both bounds are exclusive, so only 21 to 279 characters enable the button;
                    // text shortened or lengthened out of that range disables it again.
                    if (vm.PromptText.Length > 20 && vm.PromptText.Length < 280)
                    {
                        // Clearing the error here is the only place a warning from an earlier
                        // check is removed.
                        vm.IsPromptErrorVisible = false;
                        vm.PromptErrorMessage = "";
                        vm.IsCreatePromtDisableVisible = false;
                        vm.IsCreatePromtEnableVisible = true;
                    }
                    else
                    {
                        // Out-of-range text, for example 15 characters, disables creation but
                        // leaves any existing error message shown.
                        vm.IsCreatePromtDisableVisible = true;
                        vm.IsCreatePromtEnableVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The properties keep whatever was set before the failing call.
                LogManager.Savelog("CustomEditor_Unfocused", ex);
            }
        }
      

        /// <summary>
        /// starts the checking of appropriateness of the prompt text when space is entered.
        /// </summary>
        private async void CustomEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Checking only at a trailing space limits service calls to word ends: typing
                // "hello" triggers nothing, "hello " triggers one check.
                if (e.NewTextValue.EndsWith(" "))
                {
                    var isToxicity = await MessageAndProfileServiceUtil.CheckToxicityThroughNightFall(vm.PromptText);
                    if (isToxicity)
                    {
                        // Unlike the unfocus handler, this path never clears the error or changes
                        // the buttons; that happens only on unfocus.
                        var isNightFallStatusPrevent = await MessageAndProfileServiceUtil.GetNightfallStatusPrevent();
                        if (isNightFallStatusPrevent == false)
                        {
                            vm.IsPromptErrorVisible = true;
                            vm.PromptErrorMessage = "Profanity or rude language detected. Consider changing the text.";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("CustomEditor_TextChanged", ex);
            }
        }
    }
}
