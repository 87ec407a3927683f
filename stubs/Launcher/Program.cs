// Stands in for the Android launcher (the host's part): starts the head's MainLauncher activity, then hands the console to the screen.
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace Launcher
{
    public static class Program
    {
        public static void Main()
        {
            Start();
            Xamarin.Forms.Platform.Android.ConsoleScreen.Run();
        }

        public static void Start()
        {
            var head = Assembly.Load("Braveno.Droid");
            var mainLauncher = head.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var intent = new Intent(Application.Context, mainLauncher) { Action = Intent.ActionMain };
            intent.AddCategory(Intent.CategoryLauncher);
            intent.AddFlags(ActivityFlags.NewTask);
            Xamarin.Forms.Forms.RunOnMainThread(() => PhoneShell.StartActivity(intent));
        }
    }
}
