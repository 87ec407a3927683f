/*
 * Stores the requested status-bar visibility and theme in static properties, starting visible and
 * not dark, for other Android code to read; the shown methods make no platform call themselves.
 */
using Braveno.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Braveno.Droid.NativeDependencyServices.StatusBarStyleManager))]

namespace Braveno.Droid.NativeDependencyServices
{
    public class StatusBarStyleManager : IStatusBarStyleManager
    {
        public static bool IsVisible { get; private set; } = true;

        public static bool IsDarkTheme { get; private set; }

        public void ShowStatusBar()
        {
            IsVisible = true;
        }

        public void HideStatusBar()
        {
            IsVisible = false;
        }

        public void SetDarkTheme()
        {
            IsDarkTheme = true;
        }

        public void SetLightTheme()
        {
            IsDarkTheme = false;
        }
    }
}
