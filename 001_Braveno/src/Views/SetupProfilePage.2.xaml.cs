/*
 * Runs the screen-name field of the profile setup page. Each text change checks that the username,
 * gender and birth date are all valid, and turns the Next button and its gradient on or off to
 * match. A trailing space, or the field losing focus, sends the name to a toxicity check; an error
 * shows only if that check and a second service call both return true. Losing focus also stores
 * the name in a shared analytics dictionary and tracks an event. The last method builds the row
 * template for the state list.
 */
using System;
using System.Threading.Tasks;
using Braveno.AppLog;
using Braveno.Controls;
using Braveno.Helper;
using static Braveno.Services.MessageAndProfileServices;
using Braveno.Utility;
using Xamarin.Forms;


namespace Braveno.Views
{
    public partial class SetupProfilePage : ContentPage
    {
        private async void ScreenNameText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The gender must differ from the AppResource.Gender value, and the birth date must
            // fall between 1 Jan 1940 and today inclusive: 31 Dec 1939 fails, and today passes.
            if (!string.IsNullOrEmpty(vm.UserName) && vm.Gender != AppResource.Gender && vm.BirthDate >= new DateTime(1940, 1, 1) && vm.BirthDate.Date <= DateTime.Today)
            {
                vm.GradientFirstColor = Color.FromHex("#00E4F5");
                vm.GradientSecondColor = Color.FromHex("#D1F505");
                vm.IsNextButtonEnable = true;
            }
            else
            {
                vm.GradientSecondColor = Color.FromHex("#d4fcf4");
                vm.GradientFirstColor = Color.FromHex("#e4fcdc");
                vm.IsNextButtonEnable = false;
            }
            // Checking only when the text ends in a space runs the service once per finished word,
            // not on every keystroke; the value checked is vm.UserName, not e.NewTextValue.
            if (e.NewTextValue.EndsWith(" "))
            {
                bool isProfaneNightFallResult = await MessageAndProfileServiceUtil.CheckToxicityThroughNightFall(vm.UserName).ConfigureAwait(false);
                if (isProfaneNightFallResult)
                {
                    // This handler only shows the error; disabling Next and reddening the border
                    // happen in the unfocus handler.
                    bool isUserNotAdult = await MessageAndProfileServiceUtil.GetNightfallStatusPrevent();
                    if (isUserNotAdult)
                    {
                        vm.IsScreenNameErrorVisible = true;
                        vm.ScreenNameErrorText = "Profanity or rude language detected. Consider changing the text.";
                    }
                }
            }
        }

        private async void screenNameText_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // The old entry is removed before adding, since Add on an existing key would fail;
                // the key always ends up holding the latest name.
                if (CommonUtils.AmplitudeProperties.ContainsKey(AppResource.ScreenNameText))
                {
                    CommonUtils.AmplitudeProperties.Remove(AppResource.ScreenNameText);
                    CommonUtils.AmplitudeProperties.Add(AppResource.ScreenNameText, vm.UserName);
                }
                else
                {
                    CommonUtils.AmplitudeProperties.Add(AppResource.ScreenNameText, vm.UserName);
                }
                // The dictionary is shared through CommonUtils, so any other keys already in it
                // are sent with this event too.
                vm.amplitude.Track(AppResource.onboarding_user_info_screen_name_enteredText, CommonUtils.AmplitudeProperties);
                bool isProfaneNightFallResult = await MessageAndProfileServiceUtil.CheckToxicityThroughNightFall(vm.UserName).ConfigureAwait(false);
                if (isProfaneNightFallResult)
                {
                    bool isUserNotAdult = await MessageAndProfileServiceUtil.GetNightfallStatusPrevent();
                    if (isUserNotAdult)
                    {
                        // A flagged name locks the form here even if the text-change check passed.
                        vm.GradientSecondColor = Color.FromHex("#d4fcf4");
                        vm.GradientFirstColor = Color.FromHex("#e4fcdc");
                        vm.IsNextButtonEnable = false;
                        vm.IsScreenNameErrorVisible = true;
                        vm.ScreenNameErrorText = AppResource.ProfanityNotAllowedPleaseTryChangingTheTextText;
                        vm.ScreenNameEntryBorderColor = Color.FromHex("#FF4242");
                    }
                }
                else
                {
                    // This branch clears only the error; the border color and the Next state are
                    // left as they were.
                    vm.IsScreenNameErrorVisible = false;
                    vm.ScreenNameErrorText = "";
                }
            }
            catch (Exception exception)
            {
                // The method is async void, so catching here keeps failures from the analytics or
                // service calls out of the UI event; they are only logged.
                LogManager.Savelog("screenNameText_Unfocused",exception);
            }
        }

        private DataTemplate CreateStateItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new CustomViewCell();
                object whiteColor;
                // Page resources are tried first, then application resources; if neither has
                // WhiteColor, the cell keeps its default selected background.
                if (Resources.TryGetValue("WhiteColor", out whiteColor) || Application.Current.Resources.TryGetValue("WhiteColor", out whiteColor))
                {
                    cell.SelectedItemBackgroundColor = (Color)whiteColor;
                }

                var layout = new StackLayout { Orientation = StackOrientation.Horizontal };

                var tap = new TapGestureRecognizer();
                // The source is stateList, so the command comes from the list's binding context,
                // while the row's own context is the state item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectedStateCommand", source: stateList));
                // "." passes the whole state item as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                layout.GestureRecognizers.Add(tap);

                var nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 16,
                    FontFamily = "WorkSansRegular400"
                };
                // The item type must expose name, SelectedStateTextColor and RadioImage, or these
                // bindings stay empty.
                nameLabel.SetBinding(Label.TextProperty, new Binding("name"));
                nameLabel.SetBinding(Label.TextColorProperty, new Binding("SelectedStateTextColor"));
                layout.Children.Add(nameLabel);

                var radioImage = new Image
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 16
                };
                radioImage.SetBinding(Image.SourceProperty, new Binding("RadioImage"));
                layout.Children.Add(radioImage);

                cell.View = layout;
                return cell;
            });
        }
    }
}
