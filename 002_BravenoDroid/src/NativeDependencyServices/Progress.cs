/*
 * Shows and hides a modal progress overlay through the shared AndHUD instance, with a black mask
 * behind the message. Show and Hide both act on that one shared HUD.
 */
using Braveno.Droid.NativeDependencyServices;
using Braveno.Interfaces;
using System;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(Braveno.Droid.NativeDependencyServices.Progress))]

namespace Braveno.Droid.NativeDependencyServices
{
    public class Progress : IProgress
    {
        public void Hide()
        {
            AndroidHUD.AndHUD.Shared.Dismiss();
        }

        [Obsolete]
        public void Show(string message)
        {
            try
            {
                var mask = AndroidHUD.MaskType.Black;
                // Forms.Context supplies the activity that hosts the overlay, and the message is
                // passed through unchanged.
                AndroidHUD.AndHUD.Shared.Show(Forms.Context, message, -1, mask, default(TimeSpan?), null, true, null, null, null);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
