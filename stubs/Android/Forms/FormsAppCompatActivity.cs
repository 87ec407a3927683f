// Stands in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: LoadApplication puts the app on the console screen and passes the activity lifecycle to it.
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::AndroidX.AppCompat.App.AppCompatActivity
    {
        Application application;
        bool started;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public void LoadApplication(Application application)
        {
            this.application = application;
            // Unlike the real LoadApplication, this does not make the app Application.Current
            // (OnStart does that), and it draws on the console screen instead of setting the
            // activity's content view.
            MainLoop.Send(() => ConsoleScreen.Show(application));
        }

        protected override void OnStart()
        {
            base.OnStart();
            var app = application;
            if (app == null)
                return;
            MainLoop.Post(() =>
            {
                if (global::Xamarin.Forms.Application.Current != app)
                    global::Xamarin.Forms.Application.SetCurrentApplication(app);
                ConsoleScreen.Show(app);
                if (!started)
                {
                    started = true;
                    app.SendStart();
                }
                else
                {
                    app.SendResume();
                }
            });
        }

        protected override void OnStop()
        {
            base.OnStop();
            var app = application;
            if (app != null && started)
                MainLoop.Post(() => app.SendSleep());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            var app = application;
            if (app != null)
                MainLoop.Send(() => ConsoleScreen.Hide(app));
        }

        public override void OnBackPressed()
        {
            if (application?.MainPage != null && Forms.RunOnMainThread(() => ConsoleScreen.HandleBack()))
                return;
            base.OnBackPressed();
        }
    }
}
