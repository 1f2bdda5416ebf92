// Stands in for Android.OS (the main looper, Handler, SystemClock, Build, Bundle): one main-thread queue and one settable clock that a host drives.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    /// <summary>
    /// The one main-thread queue of the stand-in device. Whatever thread calls RunPending is the main
    /// thread while it runs. Timers and delayed posts are due on SystemClock, so moving the clock makes them due.
    /// </summary>
    public static class MainLoop
    {
        class Timed { public DateTime Due; public TimeSpan Interval; public Func<bool> Callback; public long Seq; }

        static readonly object sLock = new object();
        static readonly Queue<Action> sQueue = new Queue<Action>();
        static readonly List<Timed> sTimers = new List<Timed>();
        static readonly AutoResetEvent sSignal = new AutoResetEvent(false);
        static long sSeq;
        static int sMainThreadId = -1;
        static int sDepth;
        static readonly MainLoopSynchronizationContext sContext = new MainLoopSynchronizationContext();

        /// <summary>Called once per pump round, e.g. by the alarm manager and the Forms ticker. Returns true if it did work.</summary>
        public static event Func<bool> Polling;

        /// <summary>Errors thrown by queued actions; the loop goes on, as a host would report them.</summary>
        public static event Action<Exception> Error;

        public static SynchronizationContext SynchronizationContext => sContext;

        public static bool IsMainThread => sMainThreadId == -1 || sMainThreadId == System.Environment.CurrentManagedThreadId;

        /// <summary>Makes the calling thread the main thread (the host's loop, or a test).</summary>
        public static void BindToCurrentThread() => sMainThreadId = System.Environment.CurrentManagedThreadId;

        public static void Post(Action action)
        {
            lock (sLock) sQueue.Enqueue(action);
            sSignal.Set();
        }

        public static void PostDelayed(Action action, TimeSpan delay) =>
            StartTimer(delay, () => { action(); return false; });

        /// <summary>Runs callback on the main thread every interval (first after one interval) while it returns true.</summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (sLock) sTimers.Add(new Timed { Due = SystemClock.Now + interval, Interval = interval, Callback = callback, Seq = sSeq++ });
            sSignal.Set();
        }

        public static int PendingCount { get { lock (sLock) return sQueue.Count; } }

        public static DateTime? NextTimerDue
        {
            get { lock (sLock) { DateTime? d = null; foreach (var t in sTimers) if (d == null || t.Due < d) d = t.Due; return d; } }
        }

        /// <summary>
        /// Runs queued actions, due timers and pollers until none is left, at most maxSteps actions.
        /// Returns how many ran. A nested call from inside a queued action does nothing.
        /// </summary>
        public static int RunPending(int maxSteps = 10000)
        {
            if (sDepth > 0 && IsMainThread) return 0;
            BindToCurrentThread();
            var oldContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(sContext);
            sDepth++;
            int ran = 0;
            try
            {
                while (ran < maxSteps)
                {
                    Action next = null;
                    lock (sLock)
                    {
                        if (sQueue.Count > 0) next = sQueue.Dequeue();
                        else
                        {
                            var now = SystemClock.Now;
                            Timed due = null;
                            foreach (var t in sTimers) if (t.Due <= now && (due == null || t.Due < due.Due || (t.Due == due.Due && t.Seq < due.Seq))) due = t;
                            if (due != null)
                            {
                                sTimers.Remove(due);
                                next = () =>
                                {
                                    if (due.Callback())
                                    {
                                        due.Due = SystemClock.Now + (due.Interval > TimeSpan.Zero ? due.Interval : TimeSpan.FromMilliseconds(1));
                                        lock (sLock) sTimers.Add(due);
                                    }
                                };
                            }
                        }
                    }
                    if (next == null)
                    {
                        bool polled = false;
                        var pollers = Polling;
                        if (pollers != null)
                            foreach (Func<bool> p in pollers.GetInvocationList()) polled |= Invoke(p);
                        if (!polled) break;
                        ran++;
                        continue;
                    }
                    Invoke(() => { next(); return true; });
                    ran++;
                }
            }
            finally
            {
                sDepth--;
                SynchronizationContext.SetSynchronizationContext(oldContext);
            }
            return ran;
        }

        static bool Invoke(Func<bool> f)
        {
            try { return f(); }
            catch (Exception ex)
            {
                if (Error != null) Error(ex); else Console.Error.WriteLine("Main thread: " + ex);
                return true;
            }
        }

        /// <summary>Blocks until something is posted, the next timer is due, or max has passed.</summary>
        public static void WaitForWork(TimeSpan max)
        {
            if (PendingCount > 0) return;
            var due = NextTimerDue;
            if (due != null)
            {
                var left = due.Value - SystemClock.Now;
                if (left < max) max = left < TimeSpan.Zero ? TimeSpan.Zero : left;
            }
            sSignal.WaitOne(max);
        }

        /// <summary>
        /// Pumps until no work has turned up for quiet (default 300 ms; background work such as a web
        /// call posts its continuation here), or timeout. Returns false on timeout.
        /// </summary>
        public static bool RunUntilIdle(TimeSpan timeout, TimeSpan? quiet = null)
        {
            var q = quiet ?? TimeSpan.FromMilliseconds(300);
            var end = DateTime.UtcNow + timeout;
            var lastWork = DateTime.UtcNow;
            while (DateTime.UtcNow < end)
            {
                if (RunPending() > 0) lastWork = DateTime.UtcNow;
                else if (DateTime.UtcNow - lastWork >= q) return true;
                WaitForWork(TimeSpan.FromMilliseconds(20));
            }
            return false;
        }

        /// <summary>Drops every queued action and timer (a fresh start between tests).</summary>
        public static void Clear()
        {
            lock (sLock) { sQueue.Clear(); sTimers.Clear(); }
        }

        class MainLoopSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    MainLoop.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    /// <summary>The device clock: real time plus an offset that the host moves forward.</summary>
    public static class SystemClock
    {
        static readonly Stopwatch sUptime = Stopwatch.StartNew();
        static TimeSpan sOffset;


        /// <summary>Local time on the device.</summary>
        public static DateTime Now => DateTime.Now + sOffset;

        public static long CurrentTimeMillis => DateTimeOffset.UtcNow.Add(sOffset).ToUnixTimeMilliseconds();

        public static long ElapsedRealtime() => (long)(sUptime.Elapsed + sOffset).TotalMilliseconds;


        /// <summary>Moves the clock forward; alarms, timers and delayed posts that became due run on the next RunPending.</summary>
        public static void Advance(TimeSpan by)
        {
            if (by < TimeSpan.Zero) throw new ArgumentOutOfRangeException(nameof(by));
            sOffset += by;
            MainLoop.Post(() => { });
        }

        /// <summary>Back to real time, as a fresh device between tests; what was set to run keeps its time.</summary>
        public static void Reset() => sOffset = TimeSpan.Zero;
    }

    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper looper) { }
        public bool Post(Action action) { MainLoop.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { MainLoop.PostDelayed(action, TimeSpan.FromMilliseconds(delayMillis)); return true; }
    }

    public class Bundle : Java.Lang.Object
    {
    }

    public enum BuildVersionCodes { Lollipop = 21, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Tiramisu;
        }
    }

    /// <summary>Only named by the AR qibla screen's using alias.</summary>
    public class Environment : Java.Lang.Object
    {
    }
}
