/*
 * Declares switching the status bar between dark and light styles and toggling whether it is
 * shown.
 */
namespace Braveno.Interfaces
{
    public interface IStatusBarStyleManager
    {
        void SetDarkTheme();
        void SetLightTheme();
        void ShowStatusBar();
        void HideStatusBar();
    }
}
