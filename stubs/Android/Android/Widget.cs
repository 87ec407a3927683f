// Stands in for Android.Widget and Android.Media (Mono.Android): text views, layouts, VideoView (a video completes at once), Toast (printed).
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }

        public string Hint { get; set; }

        public TextPaint Paint { get; } = new TextPaint();
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class VideoView : View
    {
        MediaPlayer.IOnCompletionListener completionListener;

        public VideoView(Context context) : base(context)
        {
        }

        public string VideoPath { get; private set; }

        public AudioFocus AudioFocusRequest { get; private set; }

        public void SetOnCompletionListener(MediaPlayer.IOnCompletionListener listener) => completionListener = listener;

        public void SetVideoPath(string path) => VideoPath = path;

        public void SetAudioFocusRequest(AudioFocus focusGain) => AudioFocusRequest = focusGain;

        /// <summary>
        /// The path is never opened, so even a missing file still reports completion.
        /// </summary>
        public void Start()
        {
            var listener = completionListener;
            PhoneShell.Post(() => listener?.OnCompletion(new MediaPlayer()));
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Context and duration are ignored here.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => PhoneShell.Print("Toast: " + text);
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        public interface IOnCompletionListener
        {
            void OnCompletion(MediaPlayer mp);
        }
    }

    public enum AudioFocus
    {
        None = 0,
        Gain = 1,
    }
}
