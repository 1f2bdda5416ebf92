// Stands in for Android.Content, Android.Content.PM and Android.Content.Res: contexts, intents, broadcasts, kept shared preferences, the package manager and resources.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";
        public const string ConnectivityService = "connectivity";
        public const string SensorService = "sensor";
        public const string LocationService = "location";
        public const string LayoutInflaterService = "layout_inflater";

        public Context() { }
        public Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        static readonly Dictionary<string, Java.Lang.Object> sServices = new Dictionary<string, Java.Lang.Object>();
        static readonly Dictionary<string, SharedPreferences> sPrefs = new Dictionary<string, SharedPreferences>();

        /// <summary>The system services are one per device.</summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (sServices)
            {
                if (!sServices.TryGetValue(name, out var s))
                {
                    switch (name)
                    {
                        case AlarmService: s = new AlarmManager(); break;
                        case NotificationService: s = new NotificationManager(); break;
                        case ConnectivityService: s = new Android.Net.ConnectivityManager(); break;
                        case SensorService: s = new Android.Hardware.SensorManager(); break;
                        case LocationService: s = new Android.Locations.LocationManager(); break;
                        // One inflater is cached for every context, bound to whichever context
                        // asked first; on Android each activity gets its own inflater, cloned for
                        // that context.
                        case LayoutInflaterService: s = new Android.Views.LayoutInflater(this); break;
                        default: return null;
                    }
                    sServices[name] = s;
                }
                return s;
            }
        }

        /// <summary>Preferences live in memory for the life of the process, one store per name.</summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (sPrefs)
            {
                // Stores are kept only in memory and the mode is ignored, so values are lost when
                // the process ends; Android writes each named store to an XML file in the app's
                // data directory, so its values outlive the process.
                if (!sPrefs.TryGetValue(name, out var p)) sPrefs[name] = p = new SharedPreferences();
                return p;
            }
        }

        public virtual string PackageName => Application.PackageNameValue;
        public virtual PackageManager PackageManager { get; } = new PackageManager();
        public virtual Resources Resources => Resources.System;
        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();
        public virtual AssetManager Assets { get; } = new AssetManager();
        public virtual Context ApplicationContext => Application.Context;

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual void StartActivity(Intent intent) => ActivityStack.Start(this, intent);

        public void StartActivity(Type activityType) => StartActivity(new Intent(this, activityType));

        /// <summary>Delivered on the main thread to the receiver the intent names, or to those whose [IntentFilter] has its action.</summary>
        public virtual void SendBroadcast(Intent intent)
        {
            var receivers = new List<Type>();
            // The intent's Package is not used to narrow the receivers here, whereas Android
            // delivers only to components of that package when one is set.
            if (intent.ComponentType != null) receivers.Add(intent.ComponentType);
            else if (intent.Action != null)
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types)
                        if (typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract
                            && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)))
                            receivers.Add(t);
                }
            foreach (var t in receivers)
            {
                var context = this;
                MainLoop.Post(() => ((BroadcastReceiver)Activator.CreateInstance(t)).OnReceive(context, intent));
            }
        }

        /// <summary>
        /// Gives an empty TypedArray and ignores both the attribute set and the requested
        /// attributes; Android reads the values from the set and the theme.
        /// </summary>
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => new TypedArray();
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        bool Contains(string key);
        IDictionary<string, object> All { get; }
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        void Apply();
        bool Commit();
    }

    class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        public IDictionary<string, object> All { get { lock (mValues) return new Dictionary<string, object>(mValues); } }
        public bool Contains(string key) { lock (mValues) return mValues.ContainsKey(key); }
        public ISharedPreferencesEditor Edit() => new Editor(this);
        /// <summary>
        /// A stored value of another type gives defValue here, in this getter and in GetBoolean and
        /// GetInt; Android's getters throw ClassCastException instead.
        /// </summary>
        public string GetString(string key, string defValue) { lock (mValues) return mValues.TryGetValue(key, out var v) && v is string s ? s : defValue; }
        public bool GetBoolean(string key, bool defValue) { lock (mValues) return mValues.TryGetValue(key, out var v) && v is bool b ? b : defValue; }
        public int GetInt(string key, int defValue) { lock (mValues) return mValues.TryGetValue(key, out var v) && v is int i ? i : defValue; }

        /// <summary>Changes wait in the editor until Apply or Commit, as on Android; Clear goes first.</summary>
        class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences mPrefs;
            readonly List<Action<Dictionary<string, object>>> mChanges = new List<Action<Dictionary<string, object>>>();
            bool mClear;

            public Editor(SharedPreferences prefs) { mPrefs = prefs; }
            public ISharedPreferencesEditor PutString(string key, string value) { mChanges.Add(d => { if (value == null) d.Remove(key); else d[key] = value; }); return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { mChanges.Add(d => d[key] = value); return this; }
            public ISharedPreferencesEditor PutInt(string key, int value) { mChanges.Add(d => d[key] = value); return this; }
            public ISharedPreferencesEditor Remove(string key) { mChanges.Add(d => d.Remove(key)); return this; }
            public ISharedPreferencesEditor Clear() { mClear = true; return this; }
            public void Apply() => Commit();
            public bool Commit()
            {
                lock (mPrefs.mValues)
                {
                    if (mClear) mPrefs.mValues.Clear();
                    foreach (var c in mChanges) c(mPrefs.mValues);
                }
                mChanges.Clear();
                mClear = false;
                return true;
            }
        }
    }

    public enum FileCreationMode { Private = 0 }

    [Flags]
    public enum ActivityFlags { GrantReadUriPermission = 1, NewTask = 0x10000000, ClearTop = 0x4000000, SingleTop = 0x20000000, ClearTask = 0x8000, NoHistory = 0x40000000 }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";

        readonly Dictionary<string, object> mExtras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { ComponentType = type; }
        public Intent(Intent other)
        {
            Action = other.Action; Data = other.Data; ComponentType = other.ComponentType; Package = other.Package; Flags = other.Flags;
            foreach (var kv in other.mExtras) mExtras[kv.Key] = kv.Value;
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        /// <summary>The activity or receiver class the intent names (explicit intent), or null.</summary>
        public Type ComponentType { get; set; }
        public string Package { get; set; }
        public ActivityFlags Flags { get; set; }
        public string Type { get; set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetPackage(string package) { Package = package; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent PutExtra(string name, string value) { mExtras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { mExtras[name] = value; return this; }
        public Intent PutExtra(string name, int[] value) { mExtras[name] = value; return this; }

        public string GetStringExtra(string name) => mExtras.TryGetValue(name, out var v) ? v as string : null;
        public int[] GetIntArrayExtra(string name) => mExtras.TryGetValue(name, out var v) ? v as int[] : null;

        /// <summary>Android's filterEquals: action, data, type, package and class, not the extras.</summary>
        public bool FilterEquals(Intent other) =>
            other != null && Action == other.Action && Equals(Data?.ToString(), other.Data?.ToString()) && Type == other.Type
            && Package == other.Package && ComponentType == other.ComponentType;

        public override string ToString() =>
            "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "")
            + (Package != null ? "pkg=" + Package + " " : "") + (ComponentType != null ? "cmp=" + ComponentType.FullName + " " : "") + "}";
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, string className) { PackageName = context?.PackageName; ClassName = className; }
        public ComponentName(Context context, Java.Lang.Class cls) : this(context, cls.Name) { }
        public ComponentName(string package, string className) { PackageName = package; ClassName = className; }
        public string PackageName { get; }
        public string ClassName { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Label { get; set; }
        public bool Enabled { get; set; }
    }

    public class ContentResolver : Java.Lang.Object { }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>Packages on the stand-in device besides the app itself (ARCore is installed: it is an AR-capable phone).</summary>
        public static HashSet<string> InstalledPackages { get; } = new HashSet<string> { "com.google.ar.core" };

        /// <summary>For the app: an intent for its [Activity(MainLauncher = true)]; for another installed package: an intent to it; else null.</summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            if (packageName == Application.PackageNameValue)
            {
                var launcher = ActivityStack.FindActivityTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                return launcher == null ? null : new Intent(Application.Context, launcher).SetAction(Intent.ActionMain);
            }
            if (!InstalledPackages.Contains(packageName)) return null;
            // Android's launch intent also names the launcher activity's component, adds the
            // launcher category and sets the NewTask flag; this one carries only the action and
            // the package.
            return new Intent(Intent.ActionMain).SetPackage(packageName);
        }

        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Application.PackageNameValue && !InstalledPackages.Contains(packageName)) throw new NameNotFoundException(packageName);
            // The flags are ignored and no metadata is filled in, and the package is always
            // reported as enabled.
            return new ApplicationInfo { PackageName = packageName, Enabled = true };
        }

        public class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public bool Enabled { get; set; }
    }

    [Flags]
    public enum PackageInfoFlags { None = 0, MetaData = 128 }

    public enum Permission { Denied = -1, Granted = 0 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4, FullSensor = 10 }

    [Flags]
    public enum ConfigChanges { Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048, Density = 4096, LayoutDirection = 8192, FontScale = 1073741824 }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        /// <summary>The app's strings by resource id (the values/strings the Android layer declares).</summary>
        public static Dictionary<int, string> Strings { get; } = new Dictionary<int, string>();

        public Configuration Configuration { get; private set; } = new Configuration { FontScale = 1f, Locale = Java.Util.Locale.Default };
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        /// <summary>
        /// The string set in Strings; else the one of that name in the app's Resources/values(-language)/strings.xml
        /// beside its assembly; else the name itself.
        /// </summary>
        public string GetString(int id)
        {
            if (Strings.TryGetValue(id, out var s)) return s;
            var name = Android.Runtime.ResourceFiles.NameOf("String", id);
            if (name == null) throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
            // A name with no string in the files gives back the name itself, where Android throws
            // NotFoundException.
            return Android.Runtime.ResourceFiles.String(name, Configuration.Locale?.Language) ?? name;
        }

        public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics)
        {
            // Only the font scale and locale are taken from config, and metrics is ignored;
            // Android applies the whole configuration together with the given metrics.
            Configuration = new Configuration { FontScale = config.FontScale == 0 ? Configuration.FontScale : config.FontScale, Locale = config.Locale ?? Configuration.Locale };
        }

        public class NotFoundException : Android.Util.AndroidException
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    public class Configuration : Java.Lang.Object
    {
        public float FontScale { get; set; }
        public Java.Util.Locale Locale { get; set; }
    }

    public class TypedArray : Java.Lang.Object
    {
        public void Recycle() { }
    }

    public class AssetManager : Java.Lang.Object
    {
        /// <summary>
        /// Reads from an Assets folder next to the running program rather than from the APK.
        /// </summary>
        public global::System.IO.Stream Open(string fileName) =>
            global::System.IO.File.OpenRead(global::System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }
}
