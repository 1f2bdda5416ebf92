// Stands in for the prayer-portal API's timetable documents: PDF pages of computed prayer times, written with PdfSharpCore.
using System.Globalization;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace PrayerPortal
{
    public static class Pdf
    {
        /// <summary>Where the documents are written and served from (/Document/Prayers/).</summary>
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "prayer-portal", "Prayers");

        /// <summary>
        /// Writes a timetable of the city's prayer times from `from` to `to` (inclusive) to Dir/name.
        /// PdfSharpCore lays text left to right without joining, so Arabic words are drawn reversed.
        /// </summary>
        public static string Write(string name, string title, City city, DateTime from, DateTime to, bool ar, string[] prayers)
        {
            Directory.CreateDirectory(Dir);
            var font = new XFont("DejaVu Sans", 9);
            var bold = new XFont("DejaVu Sans", 12, XFontStyle.Bold);
            var head = new[] { ar ? "ميلادي" : "Gregorian", ar ? "هجري" : "Hijri" }.Concat(prayers).ToArray();
            using var doc = new PdfDocument();
            XGraphics g = null;
            double y = 0;
            void Row(string[] cells, XFont f)
            {
                for (int i = 0; i < cells.Length; i++)
                    g.DrawString(Visual(cells[i]), f, XBrushes.Black, 40 + i * 65, y);
                y += 14;
            }
            for (var day = from; day <= to; day = day.AddDays(1))
            {
                if (g == null || y > 800)
                {
                    g?.Dispose();
                    g = XGraphics.FromPdfPage(doc.AddPage());
                    g.DrawString(Visual(title), bold, XBrushes.Black, 40, 50);
                    y = 80;
                    Row(head, font);
                }
                var h = Astro.PrayerHours(day, city.Lat, city.Lng, city.Tz);
                Row(new[] { day.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), Store.HijriText(day) }.Concat(h.Select(Astro.Hm)).ToArray(), font);
            }
            g?.Dispose();
            lock (Dir)
            {
                doc.Save(Path.Combine(Dir, name));
            }
            return name;
        }

        /// <summary>Visual (left-to-right) order for a line with Arabic words: words reversed, Arabic letters reversed.</summary>
        static string Visual(string s)
        {
            bool Arabic(string w) => w.Any(ch => ch >= '\u0600' && ch <= '\u06FF');
            return !Arabic(s) ? s : string.Join(" ", s.Split(' ').Reverse().Select(w => Arabic(w) ? new string(w.Reverse().ToArray()) : w));
        }
    }
}
