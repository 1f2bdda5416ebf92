// Stands in for Android.App: activities and their lifecycle, the application, alarms, pending intents, notifications, dialogs and the manifest attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static Application sCurrent;

        static string sPackageName;

        /// <summary>The package name the app's manifest gives.</summary>
        public static string PackageNameValue => sPackageName ?? (sPackageName = ResourceFiles.Package);

        /// <summary>As on Android, the documents folder (SpecialFolder.MyDocuments) is the app's own files folder.</summary>
        static Application()
        {
            string data = System.Environment.GetEnvironmentVariable("TORRERIA_DATA") ?? System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".torvano");
            System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", System.IO.Directory.CreateDirectory(System.IO.Path.Combine(data, "files")).FullName);
        }

        public Application() { sCurrent = this; }
        public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { sCurrent = this; }

        /// <summary>The application object (the last one made, else a plain one).</summary>
        public static Context Context => sCurrent ?? (sCurrent = new Application());

        public virtual void OnCreate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => ActivityStack.Callbacks.Add(callback);

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }
    }

    public class Activity : ContextWrapper
    {
        readonly View mContent;
        Window mWindow;

        public Activity() { mContent = new View(this) { Id = Android.Resource.Id.Content }; }
        public Activity(IntPtr handle, JniHandleOwnership transfer) : this() { }

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        internal bool IsResumed { get; set; }
        internal bool IsStarted { get; set; }
        /// <summary>The layout given to SetContentView(int), or 0.</summary>
        public int ContentLayoutId { get; private set; }
        /// <summary>The activity's root view; its children are the views found by id so far.</summary>
        public View ContentView => mContent;
        public Window Window => mWindow ?? (mWindow = new Window());
        public override Context ApplicationContext => Application.Context;
        public string Title { get; set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        internal void PerformCreate(Bundle b) => OnCreate(b);
        internal void PerformStart(bool restart) { if (restart) OnRestart(); OnStart(); IsStarted = true; }
        internal void PerformResume() { OnResume(); IsResumed = true; OnWindowFocusChanged(true); }
        internal void PerformPause() { IsResumed = false; OnWindowFocusChanged(false); OnPause(); }
        internal void PerformStop() { IsStarted = false; OnStop(); }
        internal void PerformDestroy() { IsDestroyed = true; OnDestroy(); }

        /// <summary>The views of the layout are made when first found by id (see View.FindViewById).</summary>
        public virtual void SetContentView(int layoutResID) { ContentLayoutId = mContent.LayoutId = layoutResID; mContent.ClearChildren(); }
        public virtual void SetContentView(View view) { mContent.ClearChildren(); mContent.AddChild(view); }

        public T FindViewById<T>(int id) where T : View => mContent.FindViewById<T>(id);
        public View FindViewById(int id) => mContent.FindViewById(id);

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            MainLoop.Post(() => ActivityStack.Remove(this));
        }

        /// <summary>The app's one task ends: every activity finishes.</summary>
        public void FinishAndRemoveTask() { foreach (var a in ActivityStack.All.ToList()) a.Finish(); }

        /// <summary>Runs at once on the main thread, else is queued to it.</summary>
        public void RunOnUiThread(Action action)
        {
            if (MainLoop.IsMainThread) action(); else MainLoop.Post(action);
        }
    }

    /// <summary>
    /// The task's activity stack: what Android's activity manager keeps. Current is the activity on
    /// screen; intents that leave the app (a web page, the store, another app) are recorded in External.
    /// </summary>
    public static class ActivityStack
    {
        static readonly List<Activity> sStack = new List<Activity>();
        internal static readonly List<Application.IActivityLifecycleCallbacks> Callbacks = new List<Application.IActivityLifecycleCallbacks>();

        public static Activity Current => sStack.LastOrDefault();
        public static IReadOnlyList<Activity> All => sStack;
        /// <summary>Intents that no activity of the app handles, in order.</summary>
        public static List<Intent> External { get; } = new List<Intent>();
        public static event Action<Intent> ExternalStarted;

        /// <summary>Back key: goes to the activity on screen.</summary>
        public static void Back()
        {
            var top = Current;
            if (top != null) MainLoop.Post(top.OnBackPressed);
        }

        internal static IEnumerable<Type> FindActivityTypes() =>
            AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
            }).Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<ActivityAttribute>() != null);

        internal static void Start(Context from, Intent intent)
        {
            if (intent == null) throw new ArgumentNullException(nameof(intent));
            if (intent.ComponentType == null || !typeof(Activity).IsAssignableFrom(intent.ComponentType))
            {
                MainLoop.Post(() => { External.Add(intent); ExternalStarted?.Invoke(intent); });
                return;
            }
            MainLoop.Post(() =>
            {
                var previous = Current;
                if (previous != null && previous.IsResumed) { previous.PerformPause(); Each(c => c.OnActivityPaused(previous)); }
                var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
                activity.Intent = intent;
                sStack.Add(activity);
                activity.PerformCreate(null);
                Each(c => c.OnActivityCreated(activity, null));
                if (activity.IsFinishing) return;
                activity.PerformStart(false);
                Each(c => c.OnActivityStarted(activity));
                activity.PerformResume();
                Each(c => c.OnActivityResumed(activity));
                if (previous != null && previous.IsStarted) { previous.PerformStop(); Each(c => c.OnActivityStopped(previous)); }
            });
        }

        internal static void Remove(Activity activity)
        {
            bool wasTop = Current == activity;
            if (activity.IsResumed) { activity.PerformPause(); Each(c => c.OnActivityPaused(activity)); }
            if (activity.IsStarted) { activity.PerformStop(); Each(c => c.OnActivityStopped(activity)); }
            sStack.Remove(activity);
            if (!activity.IsDestroyed) { activity.PerformDestroy(); Each(c => c.OnActivityDestroyed(activity)); }
            var top = Current;
            if (wasTop && top != null && !top.IsResumed && !top.IsFinishing)
            {
                if (!top.IsStarted) { top.PerformStart(true); Each(c => c.OnActivityStarted(top)); }
                top.PerformResume();
                Each(c => c.OnActivityResumed(top));
            }
        }

        static void Each(Action<Application.IActivityLifecycleCallbacks> f)
        {
            foreach (var c in Callbacks.ToList()) f(c);
        }

        /// <summary>Finishes and forgets every activity at once (a fresh start between tests).</summary>
        public static void Reset()
        {
            foreach (var a in sStack.ToList()) { if (a.IsResumed) a.PerformPause(); if (a.IsStarted) a.PerformStop(); a.PerformDestroy(); }
            sStack.Clear();
        }
    }

    public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

    /// <summary>Keeps the alarms it is given; each fires its PendingIntent once the stand-in clock reaches it.</summary>
    public class AlarmManager : Java.Lang.Object
    {
        public class Alarm
        {
            public AlarmType Type { get; internal set; }
            /// <summary>Epoch milliseconds for Rtc types, SystemClock.ElapsedRealtime milliseconds for the others.</summary>
            public long TriggerAtMillis { get; internal set; }
            public long IntervalMillis { get; internal set; }
            public PendingIntent Operation { get; internal set; }
            public bool IsDue => TriggerAtMillis <= (Type == AlarmType.RtcWakeup || Type == AlarmType.Rtc ? SystemClock.CurrentTimeMillis : SystemClock.ElapsedRealtime());
        }

        readonly List<Alarm> mAlarms = new List<Alarm>();

        internal AlarmManager() { MainLoop.Polling += FireDue; }

        /// <summary>The alarms set and not yet fired or cancelled.</summary>
        public IReadOnlyList<Alarm> Alarms { get { lock (mAlarms) return mAlarms.ToList(); } }
        /// <summary>Every operation fired so far, in order.</summary>
        public List<PendingIntent> Fired { get; } = new List<PendingIntent>();

        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) => Add(type, triggerAtMillis, 0, operation);
        /// <summary>
        /// Set is as exact as SetExact here. On Android since API 19, Set is inexact and may be
        /// delivered late.
        /// </summary>
        public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation) => Add(type, triggerAtMillis, 0, operation);
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => Add(type, triggerAtMillis, intervalMillis, operation);

        /// <summary>Like Android, an alarm with an equal PendingIntent replaces the earlier one.</summary>
        void Add(AlarmType type, long trigger, long interval, PendingIntent operation)
        {
            lock (mAlarms)
            {
                mAlarms.RemoveAll(a => a.Operation.Equals(operation));
                mAlarms.Add(new Alarm { Type = type, TriggerAtMillis = trigger, IntervalMillis = interval, Operation = operation });
            }
            MainLoop.Post(() => { });
        }

        public void Cancel(PendingIntent operation)
        {
            lock (mAlarms) mAlarms.RemoveAll(a => a.Operation.Equals(operation));
        }

        bool FireDue()
        {
            List<Alarm> due;
            lock (mAlarms)
            {
                due = mAlarms.Where(a => a.IsDue).OrderBy(a => a.TriggerAtMillis).ToList();
                foreach (var a in due)
                {
                    if (a.IntervalMillis > 0)
                    {
                        long now = a.Type == AlarmType.RtcWakeup || a.Type == AlarmType.Rtc ? SystemClock.CurrentTimeMillis : SystemClock.ElapsedRealtime();
                        while (a.TriggerAtMillis <= now) a.TriggerAtMillis += a.IntervalMillis;
                    }
                    else mAlarms.Remove(a);
                }
            }
            foreach (var a in due) { Fired.Add(a.Operation); a.Operation.Send(); }
            return due.Count > 0;
        }
    }

    [Flags]
    public enum PendingIntentFlags { Mutable = 0x2000000, Immutable = 0x4000000, UpdateCurrent = 0x8000000, CancelCurrent = 0x10000000, NoCreate = 0x20000000, OneShot = 0x40000000 }

    /// <summary>Equal (as on Android) when kind, request code and the intent's filterEquals match; extras do not count.</summary>
    public class PendingIntent : Java.Lang.Object
    {
        enum Kind { Activity, Broadcast }

        readonly Kind mKind;
        readonly Context mContext;

        PendingIntent(Kind kind, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            mKind = kind; mContext = context; RequestCode = requestCode; Intent = new Intent(intent); Flags = flags;
        }

        public int RequestCode { get; }
        public Intent Intent { get; }
        public PendingIntentFlags Flags { get; }

        /// <summary>
        /// The flags are only stored. NoCreate never gives null and UpdateCurrent never changes an
        /// existing intent's extras, unlike Android, which returns null for NoCreate when no match
        /// exists and updates extras for UpdateCurrent.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(Kind.Broadcast, context, requestCode, intent, flags);
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(Kind.Activity, context, requestCode, intent, flags);

        /// <summary>Does what the intent was made for: starts the activity or sends the broadcast.</summary>
        public void Send()
        {
            var context = mContext ?? Application.Context;
            if (mKind == Kind.Activity) context.StartActivity(new Intent(Intent));
            else if (mKind == Kind.Broadcast) context.SendBroadcast(new Intent(Intent));
        }

        public override bool Equals(object obj) => obj is PendingIntent p && p.mKind == mKind && p.RequestCode == RequestCode && p.Intent.FilterEquals(Intent);
        public override int GetHashCode() => HashCode.Combine(mKind, RequestCode, Intent.Action, Intent.ComponentType);
    }

    public enum NotificationImportance { Unspecified = -1000, None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }
    public enum NotificationVisibility { Secret = -1, Private = 0, Public = 1 }
    public enum NotificationPriority { Min = -2, Low = -1, Default = 0, High = 1, Max = 2 }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public int SmallIcon { get; internal set; }
        public Android.Net.Uri Sound { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public int Priority { get; internal set; }
        public int Defaults { get; internal set; } = -1;
        public override string ToString() => Title + ": " + Text;
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; internal set; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public bool ShowBadge { get; private set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public Android.Net.Uri Sound { get; private set; }
        public Android.Media.AudioAttributes AudioAttributes { get; private set; }
        public void SetShowBadge(bool showBadge) => ShowBadge = showBadge;
        public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes audioAttributes) { Sound = sound; AudioAttributes = audioAttributes; }
    }

    /// <summary>Keeps the channels, the notifications shown (by id, until cancelled) and every one posted (Posted, in order).</summary>
    public class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<string, NotificationChannel> mChannels = new Dictionary<string, NotificationChannel>();
        readonly Dictionary<int, Notification> mShown = new Dictionary<int, Notification>();

        internal NotificationManager() { }

        public List<(int Id, Notification Notification)> Posted { get; } = new List<(int, Notification)>();
        public event Action<int, Notification> Notified;

        public void Notify(int id, Notification notification)
        {
            // The notification is kept whether or not its channel was created. Android 8 and later
            // does not show a notification whose channel does not exist.
            mShown[id] = notification;
            Posted.Add((id, notification));
            Notified?.Invoke(id, notification);
        }

        /// <summary>As on Android, a channel that exists keeps its sound and importance; only name and description change.</summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            if (mChannels.TryGetValue(channel.Id, out var old)) { old.Name = channel.Name; old.Description = channel.Description; }
            else mChannels[channel.Id] = channel;
        }

        public NotificationChannel GetNotificationChannel(string id) => mChannels.TryGetValue(id, out var c) ? c : null;
        public void Cancel(int id) => mShown.Remove(id);
        public void CancelAll() => mShown.Clear();
    }

    public class Dialog : Java.Lang.Object
    {
        /// <summary>Dialogs now on screen, the last on top.</summary>
        public static List<Dialog> Showing { get; } = new List<Dialog>();

        public Dialog(Context context) : this(context, 0) { }
        public Dialog(Context context, int themeResId) { Context = context; }
        public Context Context { get; }
        public Window Window { get; } = new Window();
        public View ContentView { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public bool IsShowing => Showing.Contains(this);
        public void SetContentView(View view) => ContentView = view;
        public void SetCancelable(bool flag) => Cancelable = flag;
        /// <summary>
        /// The argument is ignored in this stub, whereas Android sets whether a touch outside the
        /// dialog cancels it.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public virtual void Show() { if (!IsShowing) Showing.Add(this); }
        public void Dismiss() => Showing.Remove(this);
    }

    public class AlertDialog : Dialog
    {
        AlertDialog(Context context) : base(context) { }
        public string Title { get; private set; }
        public string Message { get; private set; }
        public string PositiveText { get; private set; }
        EventHandler<DialogClickEventArgs> mPositive;

        /// <summary>What a tap on the positive button does: its handler, then the dialog closes.</summary>
        public void ClickPositive()
        {
            mPositive?.Invoke(this, new DialogClickEventArgs(-1));
            Dismiss();
        }

        public override string ToString() => "[" + Title + "] " + Message + " (" + PositiveText + ")";

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog mDialog;
            public Builder(Context context) { mDialog = new AlertDialog(context); }
            public Builder SetTitle(string title) { mDialog.Title = title; return this; }
            public Builder SetMessage(string message) { mDialog.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { mDialog.SetCancelable(cancelable); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { mDialog.PositiveText = text; mDialog.mPositive = handler; return this; }
            /// <summary>
            /// Returns the same dialog on every call. On Android, each call to create makes a new
            /// dialog.
            /// </summary>
            public AlertDialog Create() => mDialog;
            public AlertDialog Show() { mDialog.Show(); return mDialog; }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions ?? new string[0]; }
        public string[] Actions { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Resource { get; set; }
    }
}
