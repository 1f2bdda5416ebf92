// Stands in for Android.Hardware, .Locations, .Opengl, .Net, .Media, .Provider, .Telephony, .Text.Format, .Util, .Runtime, .Preferences and the root Android.Manifest/Resource: sensors and location fed by the host, the real rotation and bearing maths, GL calls that do nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }

    public static class Resource
    {
        public static class Id
        {
            public const int Content = 16908290;
        }
    }
}

namespace Android.Hardware
{
    public enum SensorType { Accelerometer = 1, MagneticField = 2, Orientation = 3, Gyroscope = 4 }
    public enum SensorDelay { Fastest = 0, Game = 1, Ui = 2, Normal = 3 }
    public enum SensorStatus { Unreliable = 0, AccuracyLow = 1, AccuracyMedium = 2, AccuracyHigh = 3 }

    public class Sensor : Java.Lang.Object
    {
        internal Sensor(SensorType type) { Type = type; }
        public SensorType Type { get; }
    }

    public class SensorEvent : Java.Lang.Object
    {
        internal SensorEvent(Sensor sensor, float[] values) { Sensor = sensor; Values = values; }
        public Sensor Sensor { get; }
        public IList<float> Values { get; }
        /// <summary>
        /// Always reported as high accuracy, whatever was fed; Android gives the sensor's real
        /// accuracy.
        /// </summary>
        public SensorStatus Accuracy => SensorStatus.AccuracyHigh;
    }

    public interface ISensorEventListener
    {
        void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy);
        void OnSensorChanged(SensorEvent e);
    }

    /// <summary>The phone's sensors: the host feeds readings (Feed), which reach the registered listeners on the main thread.</summary>
    public class SensorManager : Java.Lang.Object
    {
        public const float GravityEarth = 9.80665f;
        static SensorManager sDevice;
        readonly Dictionary<SensorType, Sensor> mSensors = new Dictionary<SensorType, Sensor>();
        readonly List<(ISensorEventListener Listener, Sensor Sensor)> mListeners = new List<(ISensorEventListener, Sensor)>();

        internal SensorManager() { sDevice = this; }

        public Sensor GetDefaultSensor(SensorType type)
        {
            // Any type gets a sensor here, while Android returns null when the device lacks that
            // sensor.
            if (!mSensors.TryGetValue(type, out var s)) mSensors[type] = s = new Sensor(type);
            return s;
        }

        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay rate)
        {
            if (sensor == null) return false;
            // The rate is ignored: readings arrive only when the host calls Feed.
            lock (mListeners) mListeners.Add((listener, sensor));
            return true;
        }

        public void UnregisterListener(ISensorEventListener listener)
        {
            lock (mListeners) mListeners.RemoveAll(l => l.Listener == listener);
        }

        public void UnregisterListener(ISensorEventListener listener, Sensor sensor)
        {
            lock (mListeners) mListeners.RemoveAll(l => l.Listener == listener && l.Sensor == sensor);
        }

        /// <summary>A reading of the phone's sensor of that type (e.g. accelerometer m/s², magnetometer µT), queued to its listeners.</summary>
        public static void Feed(SensorType type, params float[] values)
        {
            var device = sDevice ?? (SensorManager)Android.App.Application.Context.GetSystemService(Context.SensorService);
            var sensor = device.GetDefaultSensor(type);
            List<ISensorEventListener> to;
            lock (device.mListeners) to = device.mListeners.Where(l => l.Sensor == sensor).Select(l => l.Listener).ToList();
            foreach (var l in to) MainLoop.Post(() => l.OnSensorChanged(new SensorEvent(sensor, (float[])values.Clone())));
        }


        /// <summary>The rotation matrix from gravity and geomagnetic vectors (Android's algorithm); false in free fall or near the magnetic pole.</summary>
        public static bool GetRotationMatrix(float[] R, float[] I, float[] gravity, float[] geomagnetic)
        {
            float Ax = gravity[0], Ay = gravity[1], Az = gravity[2];
            float normsqA = Ax * Ax + Ay * Ay + Az * Az;
            const float freeFallGravitySquared = 0.01f * GravityEarth * GravityEarth;
            if (normsqA < freeFallGravitySquared) return false;
            float Ex = geomagnetic[0], Ey = geomagnetic[1], Ez = geomagnetic[2];
            float Hx = Ey * Az - Ez * Ay, Hy = Ez * Ax - Ex * Az, Hz = Ex * Ay - Ey * Ax;
            float normH = (float)Math.Sqrt(Hx * Hx + Hy * Hy + Hz * Hz);
            if (normH < 0.1f) return false;
            float invH = 1.0f / normH;
            Hx *= invH; Hy *= invH; Hz *= invH;
            float invA = 1.0f / (float)Math.Sqrt(normsqA);
            Ax *= invA; Ay *= invA; Az *= invA;
            float Mx = Ay * Hz - Az * Hy, My = Az * Hx - Ax * Hz, Mz = Ax * Hy - Ay * Hx;
            if (R != null)
            {
                if (R.Length == 9) { R[0] = Hx; R[1] = Hy; R[2] = Hz; R[3] = Mx; R[4] = My; R[5] = Mz; R[6] = Ax; R[7] = Ay; R[8] = Az; }
                else if (R.Length == 16)
                {
                    R[0] = Hx; R[1] = Hy; R[2] = Hz; R[3] = 0; R[4] = Mx; R[5] = My; R[6] = Mz; R[7] = 0;
                    R[8] = Ax; R[9] = Ay; R[10] = Az; R[11] = 0; R[12] = 0; R[13] = 0; R[14] = 0; R[15] = 1;
                }
            }
            if (I != null)
            {
                float invE = 1.0f / (float)Math.Sqrt(Ex * Ex + Ey * Ey + Ez * Ez);
                float c = (Ex * Mx + Ey * My + Ez * Mz) * invE;
                float s = (Ex * Ax + Ey * Ay + Ez * Az) * invE;
                if (I.Length == 9) { I[0] = 1; I[1] = 0; I[2] = 0; I[3] = 0; I[4] = c; I[5] = s; I[6] = 0; I[7] = -s; I[8] = c; }
                else if (I.Length == 16)
                {
                    Array.Clear(I, 0, 16);
                    I[0] = 1; I[5] = c; I[6] = s; I[9] = -s; I[10] = c; I[15] = 1;
                }
            }
            return true;
        }

        /// <summary>Azimuth, pitch and roll in radians from a rotation matrix (Android's formulas).</summary>
        public static float[] GetOrientation(float[] R, float[] values)
        {
            if (R.Length == 9)
            {
                values[0] = (float)Math.Atan2(R[1], R[4]);
                values[1] = (float)Math.Asin(-R[7]);
                values[2] = (float)Math.Atan2(-R[6], R[8]);
            }
            else
            {
                values[0] = (float)Math.Atan2(R[1], R[5]);
                values[1] = (float)Math.Asin(-R[9]);
                values[2] = (float)Math.Atan2(-R[8], R[10]);
            }
            return values;
        }
    }
}

namespace Android.Locations
{
    public enum Accuracy { NoRequirement = 0, Fine = 1, Coarse = 2, Low = 1, Medium = 2, High = 3 }
    public enum Power { NoRequirement = 0, Low = 1, Medium = 2, High = 3 }
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
        public Power PowerRequirement { get; set; }
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Accuracy { get; set; }
        public long Time { get; set; }

        /// <summary>Initial great-circle bearing to dest, degrees east of true north, -180..180.</summary>
        public float BearingTo(Location dest)
        {
            // Uses a spherical great-circle formula; Android computes the bearing on the WGS84
            // ellipsoid, so results can differ slightly.
            double f1 = Latitude * Math.PI / 180, f2 = dest.Latitude * Math.PI / 180, dl = (dest.Longitude - Longitude) * Math.PI / 180;
            double y = Math.Sin(dl) * Math.Cos(f2);
            double x = Math.Cos(f1) * Math.Sin(f2) - Math.Sin(f1) * Math.Cos(f2) * Math.Cos(dl);
            return (float)(Math.Atan2(y, x) * 180 / Math.PI);
        }

        public override string ToString() => "Location[" + Provider + " " + Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "]";
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    /// <summary>The phone's location: the host feeds fixes (Feed), kept as the last known one and queued to the listeners.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        static LocationManager sDevice;
        readonly List<ILocationListener> mListeners = new List<ILocationListener>();
        Location mLast;

        internal LocationManager() { sDevice = this; }

        public IList<string> GetProviders(Criteria criteria, bool enabledOnly) => new List<string> { GpsProvider, NetworkProvider };
        public string GetBestProvider(Criteria criteria, bool enabledOnly) => GpsProvider;
        /// <summary>
        /// The provider name is ignored, and the fix stays null until the first Feed.
        /// </summary>
        public Location GetLastKnownLocation(string provider) => mLast;

        public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
        {
            // The provider, minimum time and minimum distance are ignored, so each fix is sent to
            // every listener.
            lock (mListeners) if (!mListeners.Contains(listener)) mListeners.Add(listener);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (mListeners) mListeners.Remove(listener);
        }

        /// <summary>A GPS fix: kept as the last known location and queued to the listeners.</summary>
        public static void Feed(double latitude, double longitude)
        {
            var device = sDevice ?? (LocationManager)Android.App.Application.Context.GetSystemService(Context.LocationService);
            var fix = new Location(GpsProvider) { Latitude = latitude, Longitude = longitude, Time = SystemClock.CurrentTimeMillis };
            device.mLast = fix;
            List<ILocationListener> to;
            lock (device.mListeners) to = device.mListeners.ToList();
            foreach (var l in to) MainLoop.Post(() => l.OnLocationChanged(fix));
        }
    }
}

namespace Android.Opengl
{
    using Javax.Microedition.Khronos.Egl;
    using Javax.Microedition.Khronos.Opengles;

    public enum Rendermode { WhenDirty = 0, Continuously = 1 }

    /// <summary>No GL here: on resume the renderer is told of a surface once and asked for one frame.</summary>
    public class GLSurfaceView : Android.Views.View
    {
        public GLSurfaceView(Context context) : base(context) { }
        public GLSurfaceView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }

        public IRenderer Renderer { get; private set; }
        public bool PreserveEGLContextOnPause { get; set; }
        public Rendermode RenderMode { get; set; }
        bool mSurface;

        public void SetEGLContextClientVersion(int version) { }
        public void SetEGLConfigChooser(int redSize, int greenSize, int blueSize, int alphaSize, int depthSize, int stencilSize) { }
        public void SetRenderer(IRenderer renderer) => Renderer = renderer;

        public void OnResume()
        {
            if (Renderer == null) return;
            // Android drives the renderer on its own GL thread, drawing continuously or on
            // request; here a single frame is drawn on the main loop for each resume, with a null
            // GL object and a fixed 1080×1920 surface, and OnPause does nothing.
            MainLoop.Post(() =>
            {
                if (!mSurface) { Width = 1080; Height = 1920; Renderer.OnSurfaceCreated(null, new EGLConfig()); Renderer.OnSurfaceChanged(null, Width, Height); mSurface = true; }
                Renderer.OnDrawFrame(null);
            });
        }

        public void OnPause() { }

        public interface IRenderer
        {
            void OnDrawFrame(IGL10 gl);
            void OnSurfaceChanged(IGL10 gl, int width, int height);
            void OnSurfaceCreated(IGL10 gl, EGLConfig config);
        }
    }

    public static class GLES20
    {
        public const int GlDepthBufferBit = 256;
        public const int GlColorBufferBit = 16384;
        public static void GlClearColor(float red, float green, float blue, float alpha) { }
        public static void GlViewport(int x, int y, int width, int height) { }
        public static void GlClear(int mask) { }
    }

    public static class Matrix
    {
        /// <summary>result = lhs × rhs for column-major 4×4 matrices.</summary>
        public static void MultiplyMM(float[] result, int resultOffset, float[] lhs, int lhsOffset, float[] rhs, int rhsOffset)
        {
            var r = new float[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    float s = 0;
                    for (int k = 0; k < 4; k++) s += lhs[lhsOffset + k * 4 + i] * rhs[rhsOffset + j * 4 + k];
                    r[j * 4 + i] = s;
                }
            Array.Copy(r, 0, result, resultOffset, 16);
        }

        public static void SetIdentityM(float[] sm, int smOffset)
        {
            for (int i = 0; i < 16; i++) sm[smOffset + i] = i % 5 == 0 ? 1 : 0;
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string mValue;
        Uri(string value) { mValue = value; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => mValue;
    }

    public enum ConnectivityType { Mobile = 0, Wifi = 1, Ethernet = 9 }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type) { Type = type; }
        public ConnectivityType Type { get; }
        /// <summary>
        /// Always true here, whereas Android reports false while a network is still connecting.
        /// </summary>
        public bool IsConnected => true;
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>The network the phone is on (Wifi by default); null means offline. The host may set it.</summary>
        public static ConnectivityType? Network { get; set; } = ConnectivityType.Wifi;
        public NetworkInfo ActiveNetworkInfo => Network == null ? null : new NetworkInfo(Network.Value);
    }

    public class SSLSessionCache : Java.Lang.Object { }

    public class SSLCertificateSocketFactory : Java.Lang.Object
    {
        /// <summary>
        /// The handshake timeout and the session cache are ignored.
        /// </summary>
        public static Javax.Net.Ssl.SSLSocketFactory GetDefault(int handshakeTimeoutMillis, SSLSessionCache cache) => new Javax.Net.Ssl.SSLSocketFactory();
    }
}

namespace Android.Media
{
    public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4 }
    public enum AudioUsageKind { Unknown = 0, Media = 1, Alarm = 4, Notification = 5 }
    public enum AudioContentType { Unknown = 0, Speech = 1, Music = 2, Sonification = 4 }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant());
    }

    public class AudioAttributes : Java.Lang.Object
    {
        public AudioUsageKind Usage { get; private set; }
        public AudioContentType ContentType { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly AudioAttributes mAttrs = new AudioAttributes();
            public Builder SetUsage(AudioUsageKind usage) { mAttrs.Usage = usage; return this; }
            public Builder SetContentType(AudioContentType contentType) { mAttrs.ContentType = contentType; return this; }
            public AudioAttributes Build() => mAttrs;
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionRequestIgnoreBatteryOptimizations = "android.settings.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS";

        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>ANDROID_ID: 16 hex digits made from the machine name, so it stays the same between runs.</summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                // Only ANDROID_ID is answered; every other name gives null. On Android the value
                // is a random 64-bit number per signing key and user, not one derived from the
                // machine.
                if (name != AndroidId) return null;
                using (var md5 = System.Security.Cryptography.MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(System.Environment.MachineName))).Replace("-", "").Substring(0, 16).ToLowerInvariant();
            }
        }
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public static readonly string ExtraStateRinging = "RINGING";
        public static readonly string ExtraStateOffhook = "OFFHOOK";
        public static readonly string ExtraStateIdle = "IDLE";
    }
}

namespace Android.Text.Format
{
    public class DateFormat : Java.Lang.Object
    {
        public static string Format(string inFormat, Java.Util.Date inDate) =>
            Java.Text.SimpleDateFormat.Apply(inFormat, DateTimeOffset.FromUnixTimeMilliseconds(inDate.Time).LocalDateTime, System.Globalization.CultureInfo.CurrentCulture);

    }
}

namespace Android.Util
{
    /// <summary>Log lines go to the debug output, not the screen the host draws.</summary>
    public static class Log
    {
        /// <summary>
        /// Android returns the number of bytes written; here the result is always 0.
        /// </summary>
        static int Write(string level, string tag, string msg) { System.Diagnostics.Debug.WriteLine(level + "/" + tag + ": " + msg); return 0; }
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        /// <summary>
        /// The arguments are joined on with spaces after the format text rather than being
        /// formatted into it as string.Format would.
        /// </summary>
        public static int Error(string tag, string format, params object[] args) => Write("E", tag, args.Length == 0 ? format : format + " " + string.Join(" ", args));
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
    }

    public interface IAttributeSet { }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2.625f;
    }

    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException(string message) : base(message) { }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) =>
            context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
    }
}
