// Stands in for AndroidHUD (AndHUD): the progress overlay, shown as a printed line.
using System;
using Android.App;
using Android.Content;

namespace AndroidHUD
{
    public enum MaskType
    {
        None = 1,
        Clear = 2,
        Black = 3,
    }

    public class AndHUD
    {
        public static AndHUD Shared { get; } = new AndHUD();

        public string CurrentStatus { get; private set; }

        /// <summary>
        /// Only status is used here; AndHUD shows a dialog and dismisses it once the timeout
        /// passes.
        /// </summary>
        public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black, TimeSpan? timeout = null, Action clickCallback = null, bool centered = true, Action cancelCallback = null, Action<Dialog> prepareDialogCallback = null, Action<Dialog> dialogShownCallback = null)
        {
            CurrentStatus = status;
            PhoneShell.Print("Progress: " + status);
        }

        public void Dismiss(Context context = null) => CurrentStatus = null;
    }
}
