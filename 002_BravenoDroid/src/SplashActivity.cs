/*
 * Launcher activity that plays the bundled splash video and opens MainActivity when playback
 * completes. NoHistory removes it from the back stack once the user leaves it, so Back from
 * MainActivity does not return to the splash. Setup errors are logged and swallowed.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Widget;
using Braveno.Droid;
using AndroidX.AppCompat.App;
using Android.Views;
using System;
using Braveno.AppLog;
using Android.Content.Res;

namespace Braveno.Droid
{
    [Activity(Theme = "@style/Theme.Main", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : AppCompatActivity, MediaPlayer.IOnCompletionListener
    {
        VideoView videoView;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_splash);
                // Builds an android.resource URI from the package name and the raw resource id so
                // VideoView can play the packaged file.
                var uri = string.Format("android.resource://{0}/{1}", Application.PackageName, Resource.Raw.splash);
                SetContentView(Resource.Layout.activity_splash);
                videoView = FindViewById<VideoView>(Resource.Id.VideoView);
                videoView.SetOnCompletionListener(this);
                videoView.SetVideoPath(uri);
                videoView.Start();
                // AudioFocus.None stops the video from requesting audio focus, so audio from other
                // apps is not interrupted.
                videoView.SetAudioFocusRequest(AudioFocus.None);

            }
            catch (Exception ex)
            {
                LogManager.Savelog("OnCreate", ex);
            }
        }

        public void OnCompletion(MediaPlayer mp)
        {
            // MainActivity is started only here, after the video finishes playing.
            StartActivity(new Intent(this, typeof(MainActivity)));
        }
    }
}
