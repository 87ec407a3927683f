// Stands in for the Android main thread's Looper: one thread that runs posted work and timers, with a SynchronizationContext so awaits come back to it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Unlike Android's Looper, this main thread is a background thread started on first use, so
    /// the process can end while work is still queued.
    /// </summary>
    public static class MainLoop
    {
        sealed class Timer
        {
            public long Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
            public bool Fired;
        }

        sealed class Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => MainLoop.Send(() => d(state));

            public override void OperationStarted() => Interlocked.Increment(ref operations);

            public override void OperationCompleted() => Interlocked.Decrement(ref operations);

            public override SynchronizationContext CreateCopy() => this;
        }

        static readonly object gate = new object();
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static Thread thread;
        static bool running;
        static long lastActivity;
        static int operations;

        public static SynchronizationContext SynchronizationContext { get; } = new Context();

        public static Thread Thread
        {
            get
            {
                EnsureStarted();
                return thread;
            }
        }

        public static bool IsMainThread => thread != null && Thread.CurrentThread == thread;

        public static Action<Exception> UnhandledException { get; set; }

        internal static Action AfterEach { get; set; }

        public static int PendingOperations => Volatile.Read(ref operations);

        public static void BeginOperation() => Interlocked.Increment(ref operations);

        public static void EndOperation() => Interlocked.Decrement(ref operations);

        public static void Post(Action action)
        {
            EnsureStarted();
            lock (gate)
            {
                queue.Enqueue(action);
                lastActivity = clock.ElapsedMilliseconds;
                Monitor.PulseAll(gate);
            }
        }

        public static void Send(Action action)
        {
            if (IsMainThread)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            EnsureStarted();
            lock (gate)
            {
                timers.Add(new Timer { Due = clock.ElapsedMilliseconds + (long)interval.TotalMilliseconds, Interval = interval, Callback = callback });
                Monitor.PulseAll(gate);
            }
        }

        public static bool WaitIdle(TimeSpan quiet, TimeSpan quietWithOperations, TimeSpan timeout, Func<bool> settledAnyway = null)
        {
            EnsureStarted();
            var end = clock.ElapsedMilliseconds + (long)timeout.TotalMilliseconds;
            while (clock.ElapsedMilliseconds < end)
            {
                long idleFor;
                lock (gate)
                {
                    var now = clock.ElapsedMilliseconds;
                    var firstTickSoon = timers.Exists(t => !t.Fired && t.Due - now <= FirstTickWait);
                    idleFor = queue.Count > 0 || busy || firstTickSoon ? -1 : now - lastActivity;
                }
                if (idleFor >= quiet.TotalMilliseconds)
                {
                    if (PendingOperations <= 0 || idleFor >= quietWithOperations.TotalMilliseconds)
                        return true;
                    if (settledAnyway != null && settledAnyway())
                        return true;
                }
                Thread.Sleep(20);
            }
            return false;
        }

        static bool busy;

        const long FirstTickWait = 2000;

        static void EnsureStarted()
        {
            if (thread != null)
                return;
            lock (gate)
            {
                if (thread != null)
                    return;
                running = true;
                var t = new Thread(Run) { IsBackground = true, Name = "main" };
                thread = t;
                t.Start();
            }
        }

        static void Run()
        {
            SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
            while (running)
            {
                Action next = null;
                lock (gate)
                {
                    busy = false;
                    while (next == null)
                    {
                        var now = clock.ElapsedMilliseconds;
                        Timer due = null;
                        long wait = Timeout.Infinite;
                        foreach (var timer in timers)
                        {
                            if (timer.Due <= now && (due == null || timer.Due < due.Due))
                                due = timer;
                            else if (timer.Due > now && (wait == Timeout.Infinite || timer.Due - now < wait))
                                wait = timer.Due - now;
                        }
                        if (queue.Count > 0)
                        {
                            next = queue.Dequeue();
                        }
                        else if (due != null)
                        {
                            timers.Remove(due);
                            due.Fired = true;
                            next = () =>
                            {
                                if (due.Callback())
                                {
                                    lock (gate)
                                    {
                                        due.Due = clock.ElapsedMilliseconds + (long)due.Interval.TotalMilliseconds;
                                        timers.Add(due);
                                    }
                                }
                            };
                        }
                        else
                        {
                            Monitor.Wait(gate, (int)Math.Min(wait, int.MaxValue));
                        }
                    }
                    busy = true;
                }
                try
                {
                    next();
                    AfterEach?.Invoke();
                }
                catch (Exception ex)
                {
                    // On Android an exception thrown on the main thread crashes the app. Here the
                    // loop catches it, passes it to UnhandledException or writes it to standard
                    // error, and keeps running the next work item.
                    var handler = UnhandledException;
                    if (handler != null)
                        handler(ex);
                    else
                        Console.Error.WriteLine(ex);
                }
                finally
                {
                    lock (gate)
                        lastActivity = clock.ElapsedMilliseconds;
                }
            }
        }
    }
}
