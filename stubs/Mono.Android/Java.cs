// Stands in for the Java.* and Javax.* bindings of Mono.Android and for Xamarin.Android.Net.AndroidClientHandler; dates run on .NET dates and the stand-in clock.
using System;
using System.Globalization;
using System.Text;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }
        public IntPtr Handle { get; }
        public void Dispose() { Dispose(true); }
        /// <summary>
        /// Disposing does nothing in this stub, whereas in Mono.Android it releases the object's
        /// reference to its Java peer.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }
        public Class Class => Class.FromType(GetType());
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
        /// <summary>
        /// The trace goes to the .NET debug output here, while Java prints it to standard error.
        /// </summary>
        public void PrintStackTrace() => System.Diagnostics.Debug.WriteLine(ToString());
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class Class : Object
    {
        Class(Type type) { Type = type; }
        public Type Type { get; }
        public static Class FromType(Type type) => new Class(type);
        /// <summary>The class name, the .NET full name here; ComponentName and the widget manager use it as the key.</summary>
        public string Name => Type.FullName;
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => Android.OS.SystemClock.CurrentTimeMillis;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }
}

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        public Date() : this(Java.Lang.JavaSystem.CurrentTimeMillis()) { }
        public Date(long time) { Time = time; }
        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public long Time { get; set; }
        internal DateTime Local => DateTimeOffset.FromUnixTimeMilliseconds(Time).LocalDateTime;
        internal static Date FromLocal(DateTime local) => new Date(new DateTimeOffset(DateTime.SpecifyKind(local, DateTimeKind.Local)).ToUnixTimeMilliseconds());
        /// <summary>
        /// The zone name that Java's Date.toString puts before the year is left out here.
        /// </summary>
        public override string ToString() => Local.ToString("ddd MMM dd HH:mm:ss yyyy", CultureInfo.InvariantCulture);
    }

    public enum CalendarField { Era = 0, Year = 1, Month = 2, Date = 5, DayOfMonth = 5, DayOfYear = 6, DayOfWeek = 7, Hour = 10, HourOfDay = 11, Minute = 12, Second = 13, Millisecond = 14, MilliSecond = 14 }

    /// <summary>A Gregorian calendar in local time; Month is 0-based and out-of-range values roll over, as in Java.</summary>
    public class Calendar : Java.Lang.Object, IComparable<Calendar>
    {
        DateTime mLocal;

        Calendar(DateTime local) { mLocal = local; }

        public static Calendar Instance => new Calendar(new Date().Local);

        /// <summary>
        /// The locale is ignored here, while Java uses it for locale-dependent settings such as the
        /// first day of the week.
        /// </summary>
        public static Calendar GetInstance(Locale locale) => Instance;

        public Date Time { get => Date.FromLocal(mLocal); set => mLocal = value.Local; }

        public long TimeInMillis { get => Time.Time; set => mLocal = new Date(value).Local; }

        public int Get(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.Year: return mLocal.Year;
                case CalendarField.Month: return mLocal.Month - 1;
                case CalendarField.Date: return mLocal.Day;
                case CalendarField.DayOfYear: return mLocal.DayOfYear;
                case CalendarField.DayOfWeek: return (int)mLocal.DayOfWeek + 1;
                case CalendarField.Hour: return mLocal.Hour % 12;
                case CalendarField.HourOfDay: return mLocal.Hour;
                case CalendarField.Minute: return mLocal.Minute;
                case CalendarField.Second: return mLocal.Second;
                case CalendarField.Millisecond: return mLocal.Millisecond;
                default: throw new ArgumentException(field.ToString());
            }
        }

        public void Set(CalendarField field, int value)
        {
            int y = mLocal.Year, mo = mLocal.Month - 1, d = mLocal.Day, h = mLocal.Hour, mi = mLocal.Minute, s = mLocal.Second, ms = mLocal.Millisecond;
            // Only these fields can be set here; Era, DayOfYear and DayOfWeek throw, which Java's
            // Calendar accepts. A year outside 1 to 9999 throws from DateTime, which Java does
            // not.
            switch (field)
            {
                case CalendarField.Year: y = value; break;
                case CalendarField.Month: mo = value; break;
                case CalendarField.Date: d = value; break;
                case CalendarField.HourOfDay: h = value; break;
                case CalendarField.Hour: h = (h >= 12 ? 12 : 0) + value; break;
                case CalendarField.Minute: mi = value; break;
                case CalendarField.Second: s = value; break;
                case CalendarField.Millisecond: ms = value; break;
                default: throw new ArgumentException(field.ToString());
            }
            mLocal = new DateTime(y, 1, 1).AddMonths(mo).AddDays(d - 1).AddHours(h).AddMinutes(mi).AddSeconds(s).AddMilliseconds(ms);
        }

        public void Add(CalendarField field, int amount)
        {
            switch (field)
            {
                case CalendarField.Year: mLocal = mLocal.AddYears(amount); break;
                case CalendarField.Month: mLocal = mLocal.AddMonths(amount); break;
                case CalendarField.Date: case CalendarField.DayOfYear: case CalendarField.DayOfWeek: mLocal = mLocal.AddDays(amount); break;
                case CalendarField.Hour: case CalendarField.HourOfDay: mLocal = mLocal.AddHours(amount); break;
                case CalendarField.Minute: mLocal = mLocal.AddMinutes(amount); break;
                case CalendarField.Second: mLocal = mLocal.AddSeconds(amount); break;
                case CalendarField.Millisecond: mLocal = mLocal.AddMilliseconds(amount); break;
                default: throw new ArgumentException(field.ToString());
            }
        }

        public int CompareTo(Calendar other) => TimeInMillis.CompareTo(other.TimeInMillis);
    }

    /// <summary>A time zone by its id; like Java, an unknown id gives GMT.</summary>
    public class TimeZone : Java.Lang.Object
    {
        TimeZone(TimeZoneInfo info) { Info = info; }
        internal TimeZoneInfo Info { get; }

        public static TimeZone GetTimeZone(string id)
        {
            try { return new TimeZone(TimeZoneInfo.FindSystemTimeZoneById(id)); }
            catch (TimeZoneNotFoundException) { return new TimeZone(TimeZoneInfo.Utc); }
        }
    }

    public class Locale : Java.Lang.Object
    {
        public Locale(string language) : this(language, "") { }
        public Locale(string language, string country) { Language = (language ?? "").ToLowerInvariant(); Country = (country ?? "").ToUpperInvariant(); }
        public string Language { get; }
        public string Country { get; }
        public static Locale English { get; } = new Locale("en");
        public static Locale Us { get; } = new Locale("en", "US");
        /// <summary>
        /// The default has only a language here, while Java's default locale also carries the
        /// device's country.
        /// </summary>
        public static Locale Default { get; set; } = new Locale(CultureInfo.CurrentCulture.TwoLetterISOLanguageName, "");
        internal CultureInfo Culture
        {
            get
            {
                try { return CultureInfo.GetCultureInfo(Country.Length > 0 ? Language + "-" + Country : Language); }
                catch (CultureNotFoundException) { return CultureInfo.InvariantCulture; }
            }
        }
        public override string ToString() => Country.Length > 0 ? Language + "_" + Country : Language;
    }
}

namespace Java.Util.Concurrent
{
    public class TimeUnit : Java.Lang.Object
    {
        readonly long mMillis;
        TimeUnit(long millis) { mMillis = millis; }
        public static TimeUnit Milliseconds { get; } = new TimeUnit(1);
        public long ToSeconds(long duration) => duration * mMillis / 1000;
    }
}

namespace Java.Text
{
    public class ParseException : Java.Lang.Exception
    {
        /// <summary>
        /// The stub always passes 0 as the offset, while Java gives the position where parsing
        /// failed.
        /// </summary>
        public ParseException(string message, int errorOffset) : base(message) { ErrorOffset = errorOffset; }
        public int ErrorOffset { get; }
    }

    public abstract class DateFormat : Java.Lang.Object
    {
        public abstract Java.Util.Date Parse(string source);
        public abstract string Format(Java.Util.Date date);
        /// <summary>The zone dates are read and written in; null is the device's own.</summary>
        public Java.Util.TimeZone TimeZone { get; set; }
    }

    /// <summary>Java date patterns mapped onto .NET custom formats; "/" and ":" stay literal as in Java.</summary>
    public class SimpleDateFormat : DateFormat
    {
        readonly string mPattern;
        readonly Java.Util.Locale mLocale;

        public SimpleDateFormat(string pattern) : this(pattern, Java.Util.Locale.Default) { }
        public SimpleDateFormat(string pattern, Java.Util.Locale locale) { mPattern = pattern; mLocale = locale; }

        public override Java.Util.Date Parse(string source)
        {
            // The whole trimmed text must match here, while Java's parse(String) reads a date from
            // the start of the text and ignores anything after it.
            if (source != null && DateTime.TryParseExact(source.Trim(), ToNet(mPattern), mLocale.Culture, DateTimeStyles.AllowWhiteSpaces, out var d))
                return TimeZone == null ? Java.Util.Date.FromLocal(d) : new Java.Util.Date(new DateTimeOffset(TimeZoneInfo.ConvertTimeToUtc(d, TimeZone.Info)).ToUnixTimeMilliseconds());
            throw new ParseException("Unparseable date: \"" + source + "\"", 0);
        }

        public override string Format(Java.Util.Date date) =>
            Apply(mPattern, TimeZone == null ? date.Local : TimeZoneInfo.ConvertTimeFromUtc(DateTimeOffset.FromUnixTimeMilliseconds(date.Time).UtcDateTime, TimeZone.Info), mLocale.Culture);

        internal static string Apply(string pattern, DateTime value, CultureInfo culture)
        {
            // "u" (day number of week, Monday 1) has no .NET counterpart, so it is put in as a literal.
            var dow = ((int)value.DayOfWeek + 6) % 7 + 1;
            return value.ToString(ToNet(pattern, dow), culture);
        }

        internal static string ToNet(string pattern, int dayOfWeek = 0)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                int run = 1;
                while (i + run < pattern.Length && pattern[i + run] == c && c != '\'') run++;
                switch (c)
                {
                    case '\'':
                        int end = pattern.IndexOf('\'', i + 1);
                        if (end < 0) end = pattern.Length;
                        var lit = pattern.Substring(i + 1, end - i - 1);
                        sb.Append(lit.Length == 0 ? "\\'" : "'" + lit + "'");
                        i = end;
                        continue;
                    case 'S': sb.Append(new string('f', run)); break;
                    case 'a': sb.Append("tt"); break;
                    case 'E': sb.Append(run >= 4 ? "dddd" : "ddd"); break;
                    case 'u': sb.Append("'" + dayOfWeek + "'"); break;
                    case 'k': sb.Append(new string('H', run)); break;
                    case 'y': case 'M': case 'd': case 'H': case 'h': case 'm': case 's': sb.Append(c, run); break;
                    // Letters with no case here, such as z, Z or D, are passed through as .NET
                    // format characters, so .NET reads them its own way rather than as Java does.
                    default:
                        if (char.IsLetter(c) || char.IsWhiteSpace(c)) sb.Append(c, run);
                        else for (int k = 0; k < run; k++) sb.Append('\\').Append(c);
                        break;
                }
                i += run - 1;
            }
            return sb.ToString();
        }
    }
}

namespace Javax.Net.Ssl
{
    public interface ISSLSession
    {
        string PeerHost { get; }
    }

    public interface IHostnameVerifier
    {
        bool Verify(string hostname, ISSLSession session);
    }

    public class SSLSocketFactory : Java.Lang.Object
    {
    }

    public class HttpsURLConnection : Java.Lang.Object
    {
        /// <summary>Accepts a session whose peer is the host asked for.</summary>
        public static IHostnameVerifier DefaultHostnameVerifier { get; } = new PeerHostVerifier();

        class PeerHostVerifier : Java.Lang.Object, IHostnameVerifier
        {
            /// <summary>
            /// Only the session's PeerHost is compared here, while Android's default verifier
            /// checks the host against the names in the peer's certificate.
            /// </summary>
            public bool Verify(string hostname, ISSLSession session) => session != null && string.Equals(hostname, session.PeerHost, StringComparison.OrdinalIgnoreCase);
        }
    }
}

namespace Javax.Microedition.Khronos.Opengles
{
    public interface IGL10 { }
}

namespace Javax.Microedition.Khronos.Egl
{
    public class EGLConfig : Java.Lang.Object { }
}

namespace Xamarin.Android.Net
{
    /// <summary>An HttpClientHandler, so requests really go out unless the phone is offline; .NET does the TLS, so the two SSL hooks are only overridable.</summary>
    public class AndroidClientHandler : System.Net.Http.HttpClientHandler
    {
        /// <summary>With no network (ConnectivityManager.Network null) the host name cannot be resolved, as on a phone without internet.</summary>
        protected override System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> SendAsync(System.Net.Http.HttpRequestMessage request, System.Threading.CancellationToken cancellationToken) =>
            global::Android.Net.ConnectivityManager.Network == null
                ? throw new System.Net.Http.HttpRequestException("Unable to resolve host \"" + request.RequestUri.Host + "\": No address associated with hostname")
                : base.SendAsync(request, cancellationToken);

        protected virtual Javax.Net.Ssl.SSLSocketFactory ConfigureCustomSSLSocketFactory(Javax.Net.Ssl.HttpsURLConnection connection) => null;

        protected virtual Javax.Net.Ssl.IHostnameVerifier GetSSLHostnameVerifier(Javax.Net.Ssl.HttpsURLConnection connection) => null;
    }
}
