// Stands in for the Android libraries the Android layer binds: AndroidX (core, appcompat), ARCore (an AR-capable device that finds no planes), Material's Snackbar, Picasso and Plugin.CurrentActivity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>Permissions the user refuses; every other permission asked for is granted.</summary>
        public static HashSet<string> DeniedPermissions { get; } = new HashSet<string>();

        /// <summary>The answer comes to the activity's OnRequestPermissionsResult on the main thread.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            var results = permissions.Select(p => DeniedPermissions.Contains(p) ? Permission.Denied : Permission.Granted).ToArray();
            MainLoop.Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }

        /// <summary>
        /// Always false here, while Android returns true after the user has once refused the
        /// permission without choosing not to be asked again.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;
    }

    public class Notification : Java.Lang.Object { }

    public class NotificationCompat : Java.Lang.Object
    {

        public class Builder : Java.Lang.Object
        {
            readonly Android.App.Notification mN = new Android.App.Notification();
            public Builder(Context context, string channelId) { mN.ChannelId = channelId; }
            public Builder SetContentTitle(string title) { mN.Title = title; return this; }
            public Builder SetContentText(string text) { mN.Text = text; return this; }
            public Builder SetSmallIcon(int icon) { mN.SmallIcon = icon; return this; }
            public Builder SetSound(Android.Net.Uri sound) { mN.Sound = sound; return this; }
            public Builder SetAutoCancel(bool autoCancel) { mN.AutoCancel = autoCancel; return this; }
            public Builder SetPriority(int priority) { mN.Priority = priority; return this; }
            public Builder SetDefaults(int defaults) { mN.Defaults = defaults; return this; }
            /// <summary>
            /// Each call returns the same notification object, so further builder calls also change
            /// a notification that was already built.
            /// </summary>
            public Android.App.Notification Build() => mN;
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        readonly NotificationManager mManager;
        NotificationManagerCompat(NotificationManager manager) { mManager = manager; }
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat((NotificationManager)context.GetSystemService(Context.NotificationService));
        public void Notify(int id, Android.App.Notification notification) => mManager.Notify(id, notification);
        public void Cancel(int id) => mManager.Cancel(id);
        public void CancelAll() => mManager.CancelAll();
    }
}

namespace AndroidX.Core.Content
{
    public static class FileProvider
    {
        /// <summary>A content URI for the file under the provider's authority; it carries the file's full path.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + "/" + file.AbsolutePath.TrimStart('/'));
    }

    public static class ContextCompat
    {
        /// <summary>
        /// Any permission not in DeniedPermissions counts as granted even if it was never
        /// requested, while Android reports runtime permissions as denied until the user grants
        /// them.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) =>
            AndroidX.Core.App.ActivityCompat.DeniedPermissions.Contains(permission) ? Permission.Denied : Permission.Granted;

    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
        public AppCompatActivity() { }
        public AppCompatActivity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
        /// <summary>
        /// The attributes and style are ignored here, while AppCompat applies them to the view.
        /// </summary>
        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context) { }
        public AppCompatTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        public AppCompatTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context) { }
    }
}

namespace Google.AR.Core
{
    public enum TrackingState { Tracking = 0, Paused = 1, Stopped = 2 }

    public class ArCoreApk : Java.Lang.Object
    {
        public static ArCoreApk Instance { get; } = new ArCoreApk();

        /// <summary>The device is AR-capable and ARCore is installed.</summary>
        public Availability CheckAvailability(Context context) => Availability.SupportedInstalled;

        public sealed class Availability : Java.Lang.Object
        {
            Availability(bool supported, bool transient) { IsSupported = supported; IsTransient = transient; }
            public bool IsSupported { get; }
            public bool IsTransient { get; }
            public static Availability SupportedInstalled { get; } = new Availability(true, false);
        }
    }

    public class Session : Java.Lang.Object
    {
        public Session(Context context) { }
        public bool IsSupported(Config config) => true;
        public void Resume() { }
        public void Pause() { }
        public void SetCameraTextureName(int textureId) { }
        public void SetDisplayGeometry(int rotation, int widthPx, int heightPx) { }
        public Frame Update() => new Frame();
        /// <summary>No plane or point is ever found.</summary>
        public ICollection GetAllTrackables(Java.Lang.Class type) => new List<ITrackable>();
    }

    public class Config : Java.Lang.Object
    {
        public Config(Session session) { }
    }

    public class Frame : Java.Lang.Object
    {
        public Camera Camera { get; } = new Camera();
        public LightEstimate LightEstimate { get; } = new LightEstimate();
        public PointCloud AcquirePointCloud() => new PointCloud();
        public IList<HitResult> HitTest(float xPx, float yPx) => new List<HitResult>();
    }

    public class LightEstimate : Java.Lang.Object
    {
        public float PixelIntensity => 0.5f;
    }

    public class Camera : Java.Lang.Object
    {
        public TrackingState TrackingState => TrackingState.Tracking;
        public Pose DisplayOrientedPose => Pose.Identity;
        public Pose Pose => Pose.Identity;

        /// <summary>
        /// The matrix here is fixed apart from the near and far planes, while ARCore derives it
        /// from the camera's intrinsics and the display geometry.
        /// </summary>
        public void GetProjectionMatrix(float[] dest, int offset, float near, float far)
        {
            Array.Clear(dest, offset, 16);
            dest[offset] = 1; dest[offset + 5] = 1;
            dest[offset + 10] = -(far + near) / (far - near); dest[offset + 11] = -1;
            dest[offset + 14] = -2 * far * near / (far - near);
        }

        public void GetViewMatrix(float[] viewMatrix, int offset) => global::Android.Opengl.Matrix.SetIdentityM(viewMatrix, offset);
    }

    public class Pose : Java.Lang.Object
    {
        public static Pose Identity { get; } = new Pose();
        public void ToMatrix(float[] dest, int offset) => global::Android.Opengl.Matrix.SetIdentityM(dest, offset);
    }

    public class PointCloud : Java.Lang.Object
    {
        public void Release() { }
    }

    public interface ITrackable
    {
        TrackingState TrackingState { get; }
    }

    public class Plane : Java.Lang.Object, ITrackable
    {
        public TrackingState TrackingState => TrackingState.Stopped;
        public Pose CenterPose => Pose.Identity;
        public bool IsPoseInPolygon(Pose pose) => false;
    }

    public class Point : Java.Lang.Object, ITrackable
    {
        public TrackingState TrackingState => TrackingState.Stopped;
        public OrientationMode GetOrientationMode() => OrientationMode.InitializedToIdentity;

        public sealed class OrientationMode : Java.Lang.Object
        {
            OrientationMode() { }
            public static OrientationMode InitializedToIdentity { get; } = new OrientationMode();
            public static OrientationMode EstimatedSurfaceNormal { get; } = new OrientationMode();
        }
    }

    public class HitResult : Java.Lang.Object
    {
        public ITrackable Trackable { get; set; }
        public Pose HitPose { get; set; } = Pose.Identity;
        public Anchor CreateAnchor() => new Anchor(HitPose);
    }

    public class Anchor : Java.Lang.Object
    {
        internal Anchor(Pose pose) { Pose = pose; }
        public Pose Pose { get; }
        public TrackingState TrackingState { get; private set; } = TrackingState.Tracking;
        public void Detach() => TrackingState = TrackingState.Stopped;
    }
}

namespace Google.AR.Core.Exceptions
{
    public class UnavailableException : Java.Lang.Exception { }
    public class UnavailableArcoreNotInstalledException : UnavailableException { }
    public class UnavailableApkTooOldException : UnavailableException { }
    public class UnavailableSdkTooOldException : UnavailableException { }
}

namespace Google.Android.Material.Snackbar
{
    public class BaseTransientBottomBar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
    }

    /// <summary>Nothing is drawn here: each snackbar shown is kept (Shown, in order) for the host to print; one with an action stays on its view's screen until that is tapped or it is dismissed.</summary>
    public class Snackbar : BaseTransientBottomBar
    {
        /// <summary>Every snackbar shown, in order.</summary>
        public static List<Snackbar> Shown { get; } = new List<Snackbar>();

        Action<View> mAction;

        Snackbar(View view, string text) { View = view; Text = text; }
        public View View { get; }
        public string Text { get; }
        public string ActionText { get; private set; }
        public bool IsShown { get; private set; }
        /// <summary>
        /// The duration is ignored, so a short snackbar stays shown. Material also throws when it
        /// finds no suitable parent for the view, and this stub never does.
        /// </summary>
        public static Snackbar Make(View view, string text, int duration) => new Snackbar(view, text);
        public Snackbar SetAction(string text, Action<View> clickHandler) { ActionText = text; mAction = clickHandler; return this; }
        public void Show() { IsShown = true; Shown.Add(this); }
        public void Dismiss() => IsShown = false;

        /// <summary>A tap on its action: the snackbar goes and the handler runs.</summary>
        public void ClickAction()
        {
            Dismiss();
            mAction(View);
        }

        public override string ToString() => Text + (ActionText == null ? "" : " [" + ActionText + "]");
    }
}

namespace Square.Picasso
{
    public class Picasso : Java.Lang.Object
    {
        public static Picasso With(Context context) => new Picasso();
        public RequestCreator Load(int resourceId) => new RequestCreator(resourceId);
    }

    public class RequestCreator : Java.Lang.Object
    {
        readonly int mResourceId;
        internal RequestCreator(int resourceId) { mResourceId = resourceId; }
        /// <summary>
        /// The image is set at once on the calling thread, while Picasso loads it asynchronously.
        /// </summary>
        public void Into(ImageView target) => target.SetImageResource(mResourceId);
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        void Init(Application application);
        void Init(Activity activity, Bundle bundle);
    }

    /// <summary>Follows the activity on screen once Init(Application) has hooked the lifecycle, as the plug-in does.</summary>
    public class CrossCurrentActivity : ICurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CrossCurrentActivity();

        bool mHooked;

        public Activity Activity { get; set; }

        public void Init(Application application)
        {
            if (mHooked) return;
            mHooked = true;
            application.RegisterActivityLifecycleCallbacks(new Callbacks(this));
        }

        public void Init(Activity activity, Bundle bundle)
        {
            Init((Application)Application.Context);
            Activity = activity;
        }

        class Callbacks : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            readonly CrossCurrentActivity mOwner;
            public Callbacks(CrossCurrentActivity owner) { mOwner = owner; }
            public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => mOwner.Activity = activity;
            public void OnActivityResumed(Activity activity) => mOwner.Activity = activity;
            public void OnActivityStarted(Activity activity) { }
            public void OnActivityPaused(Activity activity) { }
            public void OnActivityStopped(Activity activity) { }
            public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }
            public void OnActivityDestroyed(Activity activity) { if (mOwner.Activity == activity) mOwner.Activity = ActivityStack.Current; }
        }
    }
}
