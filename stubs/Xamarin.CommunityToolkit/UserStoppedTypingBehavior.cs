// Stands in for Xamarin.CommunityToolkit.Behaviors.UserStoppedTypingBehavior: runs Command with the text once typing has stopped.
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Behaviors.Internals;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    /// <summary>
    /// Unlike the toolkit's behaviour, this stub has no CommandParameter and no option to dismiss
    /// the keyboard, so the command always receives the text itself.
    /// </summary>
    public class UserStoppedTypingBehavior : BaseBehavior<InputView>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(UserStoppedTypingBehavior));

        public static readonly BindableProperty StoppedTypingTimeThresholdProperty =
            BindableProperty.Create(nameof(StoppedTypingTimeThreshold), typeof(int), typeof(UserStoppedTypingBehavior), 1000);

        public static readonly BindableProperty MinimumLengthThresholdProperty =
            BindableProperty.Create(nameof(MinimumLengthThreshold), typeof(int), typeof(UserStoppedTypingBehavior), 0);

        CancellationTokenSource tokenSource;

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public int StoppedTypingTimeThreshold
        {
            get => (int)GetValue(StoppedTypingTimeThresholdProperty);
            set => SetValue(StoppedTypingTimeThresholdProperty, value);
        }

        public int MinimumLengthThreshold
        {
            get => (int)GetValue(MinimumLengthThresholdProperty);
            set => SetValue(MinimumLengthThresholdProperty, value);
        }

        protected override void OnViewPropertyChanged(InputView sender, PropertyChangedEventArgs e)
        {
            base.OnViewPropertyChanged(sender, e);
            if (e.PropertyName == InputView.TextProperty.PropertyName)
                OnTextChanged(sender.Text);
        }

        async void OnTextChanged(string text)
        {
            tokenSource?.Cancel();
            var source = tokenSource = new CancellationTokenSource();
            try
            {
                await Task.Delay(StoppedTypingTimeThreshold, source.Token);
            }
            catch (TaskCanceledException)
            {
                return;
            }
            if ((text?.Length ?? 0) < MinimumLengthThreshold)
                return;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (!source.IsCancellationRequested && Command?.CanExecute(text) == true)
                    Command.Execute(text);
            });
        }
    }
}
