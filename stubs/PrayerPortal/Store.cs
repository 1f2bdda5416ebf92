// Stands in for the prayer-portal API's database: catalogue files shipped beside it, and devices, users and alarms kept while it runs.
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;

namespace PrayerPortal
{
    public record City(int Id, string En, string Ar, double Lat, double Lng, double Tz);
    public record Region(int Id, int Country, string En, string Ar, List<City> Cities);
    public record MosqueRow(int Id, string En, string Ar, string AddrEn, string AddrAr, double Lat, double Lng, bool Women, bool Special, int Type, int Places);
    public record EventRow(int Id, int Type, int Month, int Day, int Duration, string En, string Ar, string DescEn, string DescAr);
    public record QuoteRow(int Id, DateTime Date, string Type, string En, string Ar, string DescEn, string DescAr, string AuthorEn, string AuthorAr);
    public record NoteRow(int Id, DateTime Date, string Type, int Duration, string En, string Ar, string DescEn, string DescAr);
    public record TypeRow(int Id, string En, string Ar, string DescEn, string DescAr, int[] From, int[] To);
    public record Alarm(int Id, string User, DateTime Date, string Time, int TypeId, string Text, string Sound);

    public class Device
    {
        public int Id;
        public string Token, Type, Lang = "en";
        public int CityId = 1, TimeFormat = 24;
        public bool Notify = true;
        public DateTime Created = DateTime.UtcNow, Updated = DateTime.UtcNow;
    }

    public static class Store
    {
        public static readonly List<Region> Regions = Load<Region>("cities");
        public static readonly List<MosqueRow> Mosques = Load<MosqueRow>("mosques");
        public static readonly List<EventRow> Events = Load<EventRow>("events");
        public static readonly List<QuoteRow> Quotes = Load<QuoteRow>("quotes");
        public static readonly List<NoteRow> Notes = Load<NoteRow>("notifications");
        public static readonly List<TypeRow> Types = Load<TypeRow>("prayertypes");
        public static readonly ConcurrentDictionary<string, Device> Devices = new ConcurrentDictionary<string, Device>();
        public static readonly List<Alarm> Alarms = new List<Alarm>();
        static int sLastDevice;

        static List<T> Load<T>(string name)
        {
            using var s = typeof(Store).Assembly.GetManifestResourceStream(name + ".json");
            return JsonSerializer.Deserialize<List<T>>(s, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        }

        public static City FindCity(int id) => Regions.SelectMany(r => r.Cities).FirstOrDefault(c => c.Id == id);
        public static Region RegionOf(City c) => Regions.First(r => r.Cities.Contains(c));

        /// <summary>The device record for a device id, made on first sight.</summary>
        public static Device Device(string id) => Devices.GetOrAdd(id ?? "", _ => new Device { Id = Interlocked.Increment(ref sLastDevice) });

        /// <summary>The device behind a user id (the user id is the device record's number).</summary>
        public static Device ByUser(string userId) => Devices.Values.FirstOrDefault(d => d.Id.ToString() == userId);

        /// <summary>Great-circle distance in km (haversine).</summary>
        public static double Km(double lat1, double lng1, double lat2, double lng2)
        {
            double r = Math.PI / 180, a = Math.Pow(Math.Sin((lat2 - lat1) * r / 2), 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Pow(Math.Sin((lng2 - lng1) * r / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Sqrt(a));
        }

        // Hijri dates (Umm al-Qura) and their month names in the app's two languages.
        public static readonly UmAlQuraCalendar Uq = new UmAlQuraCalendar();
        static readonly string[] sMonthsEn = { "Muharram", "Safar", "Rabi I", "Rabi II", "Jumada I", "Jumada II", "Rajab", "Shaban", "Ramadan", "Shawwal", "Dhulkaada", "Dhulhajja" };
        static readonly string[] sMonthsAr = { "محرم", "صفر", "ربيع الأول", "ربيع الآخر", "جمادى الأولى", "جمادى الآخرة", "رجب", "شعبان", "رمضان", "شوال", "ذو القعدة", "ذو الحجة" };
        public static string MonthName(int month, bool ar) => (ar ? sMonthsAr : sMonthsEn)[month - 1];
        public static (int d, int m, int y) Hijri(DateTime g) => (Uq.GetDayOfMonth(g), Uq.GetMonth(g), Uq.GetYear(g));
        public static string HijriText(DateTime g) { var h = Hijri(g); return $"{h.d:00}/{h.m:00}/{h.y}"; }
        public static DateTime FromHijri(int y, int m, int d) => Uq.ToDateTime(y, m, d, 0, 0, 0, 0);

        /// <summary>The first day on or after `from` on which the event starts, in its own calendar.</summary>
        public static DateTime NextStart(EventRow e, DateTime from)
        {
            for (int y = e.Type == 1 ? Hijri(from).y - 1 : from.Year - 1; ; y++)
            {
                var start = e.Type == 1 ? FromHijri(y, e.Month, e.Day) : new DateTime(y, e.Month, e.Day);
                if (start.AddDays(e.Duration) > from) return start;
            }
        }
    }
}
