// Stands in for the prayer-portal API's astronomy: sun and moon from textbook low-precision formulas.
namespace PrayerPortal
{
    /// <summary>
    /// Prayer times by the Muslim World League method (Fajr 18°, Isha 17° below the horizon, Asr at
    /// shadow length one plus the noon shadow), from the sun's declination and the equation of time;
    /// the moon's phase, illumination and rise and set from its mean elements.
    /// </summary>
    public static class Astro
    {
        const double Rad = Math.PI / 180;
        static double Sin(double d) => Math.Sin(d * Rad);
        static double Cos(double d) => Math.Cos(d * Rad);
        static double Tan(double d) => Math.Tan(d * Rad);
        static double Asin(double x) => Math.Asin(x) / Rad;
        static double Acos(double x) => Math.Acos(x) / Rad;
        static double Atan2(double y, double x) => Math.Atan2(y, x) / Rad;
        static double Norm(double d) => (d % 360 + 360) % 360;

        /// <summary>Days since J2000.0 (2000-01-01 12:00 UTC).</summary>
        static double Days(DateTime utc) => (utc - new DateTime(2000, 1, 1, 12, 0, 0)).TotalDays;

        /// <summary>The sun's declination, the equation of time (hours) and ecliptic longitude.</summary>
        static (double dec, double eqt, double lon) Sun(double d)
        {
            double g = 357.529 + 0.98560028 * d, q = 280.459 + 0.98564736 * d;
            double l = q + 1.915 * Sin(g) + 0.020 * Sin(2 * g), e = 23.439 - 0.00000036 * d;
            double ra = Norm(Atan2(Cos(e) * Sin(l), Cos(l))) / 15, eqt = Norm(q) / 15 - ra;
            return (Asin(Sin(e) * Sin(l)), eqt - 24 * Math.Round(eqt / 24), l);
        }

        /// <summary>Local hours of Fajr, Sunrise, Dhuhr, Asr, Maghrib and Isha on the given date.</summary>
        public static double[] PrayerHours(DateTime date, double lat, double lng, double tz)
        {
            var (dec, eqt, _) = Sun(Days(date.Date.AddHours(12 - lng / 15)));
            double dhuhr = 12 + tz - lng / 15 - eqt;
            double T(double alt) => Acos((Sin(alt) - Sin(dec) * Sin(lat)) / (Cos(dec) * Cos(lat))) / 15;
            double asr = Math.Atan(1 / (1 + Tan(Math.Abs(lat - dec)))) / Rad;
            return new[] { dhuhr - T(-18), dhuhr - T(-0.833), dhuhr, dhuhr + T(asr), dhuhr + T(-0.833), dhuhr + T(-17) };
        }

        /// <summary>Local hours as "HH:mm", rounded to the minute.</summary>
        public static string Hm(double hours) => TimeSpan.FromMinutes((Math.Round(hours * 60) % 1440 + 1440) % 1440).ToString(@"hh\:mm");

        /// <summary>The moon's right ascension, declination and ecliptic longitude (main periodic terms).</summary>
        static (double ra, double dec, double lon) Moon(double d)
        {
            double l = 218.316 + 13.176396 * d, m = 134.963 + 13.064993 * d, f = 93.272 + 13.229350 * d;
            double el = 297.850 + 12.190749 * d, ms = 357.529 + 0.98560028 * d, e = 23.4397;
            double lon = l + 6.289 * Sin(m) + 1.274 * Sin(2 * el - m) + 0.658 * Sin(2 * el) - 0.186 * Sin(ms), lat = 5.128 * Sin(f);
            return (Atan2(Sin(lon) * Cos(e) - Tan(lat) * Sin(e), Cos(lon)), Asin(Sin(lat) * Cos(e) + Cos(lat) * Sin(e) * Sin(lon)), lon);
        }

        /// <summary>The moon's age as a fraction of the synodic month (0 new, 0.5 full) and its lit fraction.</summary>
        public static (double age, double lit) MoonPhase(DateTime utc)
        {
            double d = Days(utc), el = Norm(Moon(d).lon - Sun(d).lon);
            return (el / 360, (1 - Cos(el)) / 2);
        }

        /// <summary>
        /// The first moonrise and moonset from local midnight of the date (searched over 48 hours in
        /// 10-minute steps, so a day without one gives the next), as local hours from that midnight.
        /// The centre's altitude at the horizon event is +0.125° (parallax less refraction and semidiameter).
        /// </summary>
        public static (double rise, double set) MoonRiseSet(DateTime date, double lat, double lng, double tz)
        {
            var start = date.Date.AddHours(-tz);
            double Alt(int step)
            {
                double d = Days(start.AddMinutes(10 * step));
                var (ra, dec, _) = Moon(d);
                double h = 280.16 + 360.9856235 * d + lng - ra;
                return Asin(Sin(lat) * Sin(dec) + Cos(lat) * Cos(dec) * Cos(h)) - 0.125;
            }
            double rise = double.NaN, set = double.NaN, prev = Alt(0);
            for (int i = 1; i <= 288 && (double.IsNaN(rise) || double.IsNaN(set)); i++)
            {
                double a = Alt(i), t = (i - a / (a - prev)) / 6;
                if (prev < 0 && a >= 0 && double.IsNaN(rise)) rise = t;
                if (prev >= 0 && a < 0 && double.IsNaN(set)) set = t;
                prev = a;
            }
            return (rise, set);
        }
    }
}
