// Stands in for Android.Views, Android.Views.Animations, Android.Widget, Android.Graphics and Android.Appwidget: views made on first lookup by id with their layout's visibility and text, kept text, visibility and last animation, and a recording widget manager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        readonly Dictionary<int, View> mChildren = new Dictionary<int, View>();

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        public View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; }
        public int Id { get; set; }
        /// <summary>The layout resource this view and the views found below it come from, or 0.</summary>
        internal int LayoutId { get; set; }
        public ViewStates Visibility { get; set; } = ViewStates.Visible;
        /// <summary>The size in pixels once laid out (only a GLSurfaceView's surface is laid out here), else 0.</summary>
        public int Width { get; internal set; }
        public int Height { get; internal set; }
        /// <summary>The animation last started and not cleared (a RotateAnimation keeps its angles).</summary>
        public Animation Animation { get; private set; }
        public IOnTouchListener TouchListener { get; private set; }
        /// <summary>The views below this one found so far, by id.</summary>
        public IReadOnlyDictionary<int, View> Children => mChildren;

        public event EventHandler Click;

        /// <summary>
        /// Does nothing in this stub. In Android it schedules a redraw, so the view's OnDraw runs
        /// later.
        /// </summary>
        public void Invalidate() { }
        /// <summary>
        /// Only records the animation in this stub, and nothing moves. Android starts the animation
        /// on the view.
        /// </summary>
        public void StartAnimation(Animation animation) => Animation = animation;
        public void ClearAnimation() => Animation = null;
        public void SetOnTouchListener(IOnTouchListener listener) => TouchListener = listener;

        /// <summary>A tap: raises Click.</summary>
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        internal void ClearChildren() => mChildren.Clear();
        internal void AddChild(View view) { if (view != null) mChildren[view.Id] = view; }

        /// <summary>
        /// The view of that id below this one. A view is made the first time its id is asked for, of the
        /// type asked for (or LayoutInflater.ViewTypes, else View), with the visibility and text its
        /// layout gives it, and kept.
        /// </summary>
        public T FindViewById<T>(int id) where T : View => (T)Find(id, typeof(T));

        /// <summary>
        /// Unlike Android, where an id that is not in the view hierarchy gives null, this stub
        /// makes a view for any id asked for, then keeps it and returns it on later lookups.
        /// </summary>
        public View FindViewById(int id) => Find(id, null);

        View Find(int id, Type wanted)
        {
            if (id == Id) return this;
            foreach (var c in mChildren.Values)
                if (c.mChildren.Count > 0 && c.FindExisting(id) is View deep) return Fit(deep, id, wanted);
            mChildren.TryGetValue(id, out var v);
            return Fit(v, id, wanted);
        }

        View FindExisting(int id)
        {
            if (mChildren.TryGetValue(id, out var v)) return v;
            foreach (var c in mChildren.Values) if (c.FindExisting(id) is View d) return d;
            return null;
        }

        View Fit(View existing, int id, Type wanted)
        {
            if (existing != null && (wanted == null || wanted.IsInstanceOfType(existing))) return existing;
            var declared = LayoutInflater.ViewTypeOf(id);
            var type = wanted == null || (declared != null && wanted.IsAssignableFrom(declared)) ? declared ?? typeof(View) : wanted;
            var made = Make(type, Context);
            made.Id = id;
            made.LayoutId = LayoutId;
            if (existing != null) made.Visibility = existing.Visibility;
            else ResourceFiles.Apply(made, LayoutId);
            mChildren[id] = made;
            return made;
        }

        internal static View Make(Type type, Context context)
        {
            var c1 = type.GetConstructor(new[] { typeof(Context) });
            if (c1 != null) return (View)c1.Invoke(new object[] { context });
            var c3 = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet), typeof(int) });
            if (c3 != null) return (View)c3.Invoke(new object[] { context, null, 0 });
            return (View)type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) }).Invoke(new object[] { context, null });
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context) { }
    }

    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(float x, float y) { X = x; Y = y; }
        public float X { get; }
        public float Y { get; }
    }

    public class GestureDetector : Java.Lang.Object
    {
        readonly IOnGestureListener mListener;

        public GestureDetector(Context context, IOnGestureListener listener) { mListener = listener; }

        /// <summary>Every event is taken as a whole tap: down, then single tap up.</summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            bool down = mListener.OnDown(e);
            return mListener.OnSingleTapUp(e) || down;
        }

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) => false;
            public virtual bool OnSingleTapUp(MotionEvent e) => false;
        }
    }

    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 128, Fullscreen = 1024, DrawsSystemBarBackgrounds = int.MinValue, TranslucentStatus = 67108864 }

    public enum WindowFeatures { NoTitle = 1 }

    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        /// <summary>
        /// Always true in this stub, and the feature is not recorded. Android returns whether the
        /// feature is supported and throws if content was already added to the window.
        /// </summary>
        public bool RequestFeature(WindowFeatures feature) => true;
        public void SetBackgroundDrawable(Drawable drawable) { }
        /// <summary>
        /// Ignored in this stub, and nothing keeps the colour. In Android this sets the status bar
        /// colour.
        /// </summary>
        public void SetStatusBarColor(Color color) { }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context mContext;

        internal LayoutInflater(Context context) { mContext = context; }

        /// <summary>View types by id, set by the host; they come before what the layout files say.</summary>
        public static Dictionary<int, Type> ViewTypes { get; } = new Dictionary<int, Type>();
        static readonly Dictionary<string, Type> sByTag = new Dictionary<string, Type>();

        /// <summary>The type the app's layout files (Resources/layout beside its assembly) give the view of that id, or null.</summary>
        internal static Type ViewTypeOf(int id)
        {
            if (ViewTypes.TryGetValue(id, out var t)) return t;
            var tag = ResourceFiles.LayoutTag(id);
            if (tag == null) return null;
            lock (sByTag)
            {
                if (!sByTag.TryGetValue(tag, out t))
                {
                    var simple = tag.Substring(tag.LastIndexOf('.') + 1);
                    t = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
                    {
                        try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
                    }).Where(x => x.Name == simple && typeof(View).IsAssignableFrom(x) && !x.IsAbstract)
                      .OrderByDescending(x => string.Equals(x.FullName, tag, StringComparison.OrdinalIgnoreCase)).FirstOrDefault()
                      ?? (tag.EndsWith("Layout") ? typeof(ViewGroup) : typeof(View));
                    sByTag[tag] = t;
                }
            }
            return t;
        }

        /// <summary>
        /// Makes a new inflater on each call in this stub. Android returns the inflater service of
        /// the context.
        /// </summary>
        public static LayoutInflater FromContext(Context context) => new LayoutInflater(context);

        /// <summary>A root view for the layout; its views are made when found by id.</summary>
        public View Inflate(int resource, ViewGroup root)
        {
            // Android parses the layout and builds the whole view tree, and with a non-null root
            // it attaches the views and returns root itself. This stub builds nothing up front and
            // always returns the new empty group, root or not.
            var v = new ViewGroup(mContext) { LayoutId = resource };
            root?.AddChild(v);
            return v;
        }
    }
}

namespace Android.Views.Animations
{
    public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }

    public class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public int RepeatCount { get; set; }
        public bool FillAfter { get; set; }
    }

    public class RotateAnimation : Animation
    {
        public RotateAnimation(float fromDegrees, float toDegrees) { FromDegrees = fromDegrees; ToDegrees = toDegrees; }
        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) : this(fromDegrees, toDegrees) { }
        public float FromDegrees { get; }
        public float ToDegrees { get; }
        public override string ToString() => "rotate " + FromDegrees + " -> " + ToDegrees;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        public TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string Text { get; set; } = "";
        public Typeface Typeface { get; private set; }
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;
        public override string ToString() => Text;
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context) { }
        /// <summary>The drawable resource shown, or 0.</summary>
        public int ImageResource { get; private set; }
        public void SetImageResource(int resId) => ImageResource = resId;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context) { }
        public Drawable IndeterminateDrawable { get; set; } = new Drawable();
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        /// <summary>Every toast shown, in order.</summary>
        public static List<string> Shown { get; } = new List<string>();

        Toast(string text) { Text = text; }
        public string Text { get; }
        /// <summary>
        /// The duration is ignored in this stub.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        /// <summary>
        /// Only appends the text to Shown in this stub. Android displays the toast on screen.
        /// </summary>
        public void Show() => Shown.Add(Text);
    }

    /// <summary>The views of a home-screen widget as the app describes them: texts and click intents by view id.</summary>
    public class RemoteViews : Java.Lang.Object
    {
        public RemoteViews(string packageName, int layoutId) { PackageName = packageName; LayoutId = layoutId; }
        public string PackageName { get; }
        public int LayoutId { get; }
        public Dictionary<int, string> Texts { get; } = new Dictionary<int, string>();
        public Dictionary<int, PendingIntent> Clicks { get; } = new Dictionary<int, PendingIntent>();
        public void SetTextViewText(int viewId, string text) => Texts[viewId] = text;
        public void SetOnClickPendingIntent(int viewId, PendingIntent pendingIntent) => Clicks[viewId] = pendingIntent;
    }
}

namespace Android.Appwidget
{
    using Android.Widget;

    public class AppWidgetProvider : BroadcastReceiver
    {
        /// <summary>Dispatches the widget broadcasts to the callbacks, as the framework class does.</summary>
        public override void OnReceive(Context context, Intent intent)
        {
            switch (intent.Action)
            {
                case AppWidgetManager.ActionAppwidgetUpdate:
                    var ids = intent.GetIntArrayExtra(AppWidgetManager.ExtraAppwidgetIds);
                    if (ids != null && ids.Length > 0) OnUpdate(context, AppWidgetManager.GetInstance(context), ids);
                    break;
                case AppWidgetManager.ActionAppwidgetEnabled: OnEnabled(context); break;
                case AppWidgetManager.ActionAppwidgetDisabled: OnDisabled(context); break;
                case AppWidgetManager.ActionAppwidgetDeleted: OnDeleted(context, intent.GetIntArrayExtra(AppWidgetManager.ExtraAppwidgetIds)); break;
            }
        }

        public virtual void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds) { }
        public virtual void OnEnabled(Context context) { }
        public virtual void OnDisabled(Context context) { }
        public virtual void OnDeleted(Context context, int[] appWidgetIds) { }
    }

    /// <summary>
    /// The launcher's widget host: keeps the widgets placed (by provider class) and the views last pushed
    /// to them. PlaceWidget, RemoveWidget and SendUpdate are what the host does on the home screen.
    /// </summary>
    public class AppWidgetManager : Java.Lang.Object
    {
        public const string ActionAppwidgetUpdate = "android.appwidget.action.APPWIDGET_UPDATE";
        public const string ActionAppwidgetEnabled = "android.appwidget.action.APPWIDGET_ENABLED";
        public const string ActionAppwidgetDisabled = "android.appwidget.action.APPWIDGET_DISABLED";
        public const string ActionAppwidgetDeleted = "android.appwidget.action.APPWIDGET_DELETED";
        public const string ExtraAppwidgetIds = "appWidgetIds";

        static readonly AppWidgetManager sInstance = new AppWidgetManager();
        static int sNextId = 1;
        readonly Dictionary<string, List<int>> mIds = new Dictionary<string, List<int>>();
        readonly Dictionary<string, RemoteViews> mViews = new Dictionary<string, RemoteViews>();

        public static AppWidgetManager GetInstance(Context context) => sInstance;

        public int[] GetAppWidgetIds(ComponentName provider) =>
            mIds.TryGetValue(provider.ClassName, out var l) ? l.ToArray() : new int[0];

        public void UpdateAppWidget(ComponentName provider, RemoteViews views) => mViews[provider.ClassName] = views;
        public void UpdateAppWidget(int appWidgetId, RemoteViews views)
        {
            foreach (var kv in mIds) if (kv.Value.Contains(appWidgetId)) mViews[kv.Key] = views;
        }

        /// <summary>The views last pushed for that provider class, or null.</summary>
        public static RemoteViews ViewsOf(Type provider) =>
            sInstance.mViews.TryGetValue(Java.Lang.Class.FromType(provider).Name, out var v) ? v : null;

        /// <summary>Puts a widget of that provider on the home screen: ENABLED (first one), then UPDATE, as the launcher does.</summary>
        public static int PlaceWidget(Context context, Type provider)
        {
            var key = Java.Lang.Class.FromType(provider).Name;
            if (!sInstance.mIds.TryGetValue(key, out var l)) sInstance.mIds[key] = l = new List<int>();
            int id = sNextId++;
            l.Add(id);
            if (l.Count == 1) context.SendBroadcast(new Intent(context, provider).SetAction(ActionAppwidgetEnabled));
            SendUpdate(context, provider);
            return id;
        }

        /// <summary>Takes that widget off the home screen: DELETED, then DISABLED (last one), as the launcher does.</summary>
        public static void RemoveWidget(Context context, Type provider, int id)
        {
            var l = sInstance.mIds[Java.Lang.Class.FromType(provider).Name];
            l.Remove(id);
            context.SendBroadcast(new Intent(context, provider).SetAction(ActionAppwidgetDeleted).PutExtra(ExtraAppwidgetIds, new[] { id }));
            if (l.Count == 0) context.SendBroadcast(new Intent(context, provider).SetAction(ActionAppwidgetDisabled));
        }

        /// <summary>Sends the update broadcast to that provider for all its widgets (the launcher's periodic update).</summary>
        public static void SendUpdate(Context context, Type provider)
        {
            var intent = new Intent(context, provider).SetAction(ActionAppwidgetUpdate);
            intent.PutExtra(ExtraAppwidgetIds, sInstance.GetAppWidgetIds(new ComponentName(context, Java.Lang.Class.FromType(provider))));
            context.SendBroadcast(intent);
        }
    }
}

namespace Android.Graphics
{
    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object
    {
        Typeface(string path) { Path = path; }
        public string Path { get; }
        public TypefaceStyle Style { get; private set; } = TypefaceStyle.Normal;
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface(path);
    }

    public struct Color
    {
        public Color(int argb) { Argb = argb; }
        public Color(byte r, byte g, byte b, byte a = 255) { Argb = (a << 24) | (r << 16) | (g << 8) | b; }
        public int Argb { get; }
        public static Color Transparent => new Color(0);
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Black => new Color(unchecked((int)0xFF000000));
    }

    public class ColorFilter : Java.Lang.Object { }

    public class LightingColorFilter : ColorFilter
    {
        public LightingColorFilter(int mul, int add) { Mul = mul; Add = add; }
        public int Mul { get; }
        public int Add { get; }
    }

    public class Point : Java.Lang.Object
    {
        public Point() { }
        public Point(int x, int y) { X = x; Y = y; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    public class Bitmap : Java.Lang.Object { }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public ColorFilter ColorFilter { get; private set; }
        public void SetColorFilter(ColorFilter filter) => ColorFilter = filter;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; }
    }
}
