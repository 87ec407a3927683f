// Stands in for Plugin.CurrentActivity: CrossCurrentActivity.Current.Init.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        sealed class CurrentActivityImplementation : ICurrentActivity
        {
            /// <summary>
            /// This is empty; the plugin's Init records the activity and registers lifecycle
            /// callbacks.
            /// </summary>
            public void Init(Activity activity, Bundle bundle)
            {
            }
        }
    }
}
