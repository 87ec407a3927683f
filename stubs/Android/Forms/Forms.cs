// Stands in for Xamarin.Forms.Forms of Xamarin.Forms.Platform.Android: Init installs headless platform services on one main-thread loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object gate = new object();
        static readonly List<Exception> crashes = new List<Exception>();
        static bool initialized;

        public static bool IsInitialized => initialized;

        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static global::Android.Content.Context Context { get; private set; }

        public static IReadOnlyList<Exception> UnhandledExceptions
        {
            get
            {
                lock (crashes)
                    return crashes.ToArray();
            }
        }

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            lock (gate)
            {
                if (!initialized)
                {
                    MainLoop.UnhandledException = OnUnhandledException;
                    LoadAppAssemblies();
                    Device.PlatformServices = new HeadlessPlatformServices();
                    Device.Info = new HeadlessDeviceInfo();
                    // The idiom is always Phone here, while the real Init picks it from the
                    // device, for example Tablet on a large screen.
                    Device.SetIdiom(TargetIdiom.Phone);
                    DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();
                    Dialogs.Subscribe();
                    initialized = true;
                }
#pragma warning disable CS0618
                Context = activity;
#pragma warning restore CS0618
            }
            if (SynchronizationContext.Current == null)
                SynchronizationContext.SetSynchronizationContext(MainLoop.SynchronizationContext);
        }

        public static void RunOnMainThread(Action action) => MainLoop.Send(action);

        public static T RunOnMainThread<T>(Func<T> func)
        {
            T result = default(T);
            MainLoop.Send(() => result = func());
            return result;
        }

        public static Task RunOnMainThreadAsync(Func<Task> func)
        {
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            MainLoop.Post(async () =>
            {
                try
                {
                    await func();
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task;
        }

        public static bool WaitIdle(TimeSpan? timeout = null)
        {
            return MainLoop.WaitIdle(TimeSpan.FromMilliseconds(300), TimeSpan.FromMilliseconds(3000), timeout ?? TimeSpan.FromSeconds(15), Dialogs.HasOpen);
        }

        static void OnUnhandledException(Exception ex)
        {
            lock (crashes)
                crashes.Add(ex);
            global::Android.App.PhoneShell.Print?.Invoke("Unhandled exception: " + ex);
        }

        static void LoadAppAssemblies()
        {
            string[] files;
            try
            {
                files = Directory.GetFiles(AppContext.BaseDirectory, "*.dll");
            }
            catch (IOException)
            {
                return;
            }
            foreach (var file in files)
            {
                var name = Path.GetFileNameWithoutExtension(file);
                if (name.StartsWith("System.", StringComparison.Ordinal) || name.StartsWith("Microsoft.", StringComparison.Ordinal) || name.StartsWith("xunit", StringComparison.Ordinal) || name.StartsWith("testhost", StringComparison.Ordinal))
                    continue;
                try
                {
                    Assembly.Load(AssemblyName.GetAssemblyName(file));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
