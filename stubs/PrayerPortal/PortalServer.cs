// Stands in for the prayer-portal API: answers the app's form posts under /api/ and serves its timetable PDFs.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace PrayerPortal
{
    public record PrayerRow(int PrayerTimeId, int PrayerTypeId, string PrayerType, string PGDate, string PHDate, bool IsActive, string SunriseTime, string PrayerTime, string IsUserAlaram, string SoundId);

    /// <summary>
    /// The API's 15 paths that the app's screens reach. Every answer is JSON with `code` and
    /// `message` (the app reads the code, not the HTTP status); texts are in the device's language.
    /// </summary>
    public static class PortalServer
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly string[] sPrayersEn = { "Fajr", "Sunrise", "Dhuhr", "Asr", "Maghrib", "Isha" };
        static readonly string[] sPrayersAr = { "الفجر", "الشروق", "الظهر", "العصر", "المغرب", "العشاء" };
        /// <summary>
        /// The 28 images are indexed by Moon(); the count and order must match its arithmetic.
        /// </summary>
        static readonly string[] sMoonImages = { "newmoon", "waxingcrescent1", "waxingcrescent2", "waxingcrescent3", "waxingcrescent4", "waxingcrescent5", "waxingcrescent6",
            "firstquarter", "waxingGibbous1", "waxingGibbous2", "waxingGibbous3", "waxingGibbous4", "waxingGibbous5", "waxingGibbous6", "fullmoon",
            "waningGibbous1", "waningGibbous2", "waningGibbous3", "waningGibbous4", "waningGibbous5", "waningGibbous6", "waningGibbous7",
            "lastquarter", "waningcrescent1", "waningcrescent2", "waningcrescent3", "waningcrescent4", "waningcrescent5" };
        static readonly string[] sPhasesEn = { "New Moon", "Waxing Crescent", "First Quarter", "Waxing Gibbous", "Full Moon", "Waning Gibbous", "Last Quarter", "Waning Crescent" };
        static readonly string[] sPhasesAr = { "محاق", "هلال متزايد", "تربيع أول", "أحدب متزايد", "بدر", "أحدب متناقص", "تربيع أخير", "هلال متناقص" };

        public static void Main(string[] args) => Build(args).Run();

        /// <summary>Builds and starts the portal without blocking (for tests); args as on the command line, e.g. "--urls", address.</summary>
        public static WebApplication Start(params string[] args)
        {
            var app = Build(args);
            // Blocks until the server listens, so a caller can send requests as soon as Start
            // returns.
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        /// <summary>The portal on http://127.0.0.1:5080 unless --urls (or ASPNETCORE_URLS) names another address.</summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ApplicationName = typeof(PortalServer).Assembly.GetName().Name, ContentRootPath = AppContext.BaseDirectory });
            // The "urls" key covers both --urls and ASPNETCORE_URLS, so the default applies only
            // when neither is given.
            if (builder.Configuration["urls"] == null)
            {
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            }
            var app = builder.Build();
            void Post(string path, Func<Form, object> handler) => app.MapPost("/api/" + path, async (HttpRequest request) =>
            {
                // A request without form content reads as an empty form, so every key reads as ""
                // and handlers answer with their own 400 or 404.
                var form = new Form(request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty);
                string body;
                try
                {
                    // Serialized here so that a fault in a lazily built answer still answers in JSON.
                    body = JsonSerializer.Serialize(handler(form), Json);
                }
                catch (Exception e)
                {
                    // A fault still returns HTTP 200; the app sees the failure only through code
                    // 500.
                    body = JsonSerializer.Serialize(new { code = 500, message = e.Message }, Json);
                }
                return Results.Text(body, "application/json; charset=utf-8");
            });
            Post("User/login", Login);
            Post("User/LatLong", LatLong);
            Post("City/AllCities", AllCities);
            Post("Device/UpdateDeviceSettings", UpdateDeviceSettings);
            Post("AllData/AllDataAccDateV2", AllData);
            Post("Prayer/PrayerType", PrayerTypes);
            Post("Prayer/UserAlarmDetail", UserAlarm);
            Post("Mosque/NearByMosque", NearByMosque);
            Post("Event/AllEventsByType", AllEvents);
            Post("Quote/AllQuotes", AllQuotes);
            Post("Notification/AllNotifications", AllNotifications);
            Post("Prayer/PrayerGraph", PrayerGraph);
            // date_type "1" asks for the Hijri month; any other value, or none, gives the
            // Gregorian one.
            Post("Prayer/PrayerPDF", f => Timetable(f, f["date_type"] == "1" ? "hmonth" : "gmonth"));
            Post("Prayer/PrayerYearlyPdf", f => Timetable(f, f["date_type"] == "1" ? "hyear" : "gyear"));
            Post("Prayer/RamadhanCalendar", f => Timetable(f, "ramadan"));
            app.MapGet("/Document/Prayers/{name}", (string name) =>
            {
                // GetFileName keeps only the last path segment, so the lookup stays inside
                // Pdf.Dir.
                var path = Path.Combine(Pdf.Dir, Path.GetFileName(name));
                return File.Exists(path) ? Results.File(path, "application/pdf") : Results.NotFound();
            });
            return app;
        }

        /// <summary>The posted form; numbers are read with '.' or ',' as the decimal mark.</summary>
        class Form
        {
            readonly IFormCollection mForm;
            public Form(IFormCollection form) => mForm = form;
            /// <summary>
            /// A missing key reads as "", never null, so callers may call string methods on it.
            /// </summary>
            public string this[string key] => mForm[key].ToString();
            public int Int(string key, int fallback = 0) => int.TryParse(this[key], NumberStyles.Integer, Inv, out var v) ? v : fallback;
            /// <summary>
            /// "24,5" and "24.5" both read as 24.5.
            /// </summary>
            public double? Num(string key) => double.TryParse(this[key].Replace(',', '.'), NumberStyles.Float, Inv, out var v) ? v : null;
            /// <summary>
            /// Only "true" or "false" in any case count; "1" reads as false.
            /// </summary>
            public bool Flag(string key) => bool.TryParse(this[key], out var v) && v;
            public DateTime? Date(string key) => DateTime.TryParseExact(this[key], new[] { "yyyy-MM-dd", "MM-dd-yyyy", "MM/dd/yyyy", "M/d/yyyy", "M-d-yyyy" }, Inv, DateTimeStyles.None, out var v) ? v : null;

            /// <summary>Arabic when the request says so (2, ar, ar-XX), English when it says 1 or en, else the device's language.</summary>
            public bool Ar
            {
                get
                {
                    foreach (var v in new[] { this["language_id"], this["language"] })
                    {
                        // language_id is checked before language; an empty value matches neither
                        // test and falls through.
                        if (v == "2" || v.StartsWith("ar")) return true;
                        if (v == "1" || v.StartsWith("en")) return false;
                    }
                    // User/LatLong from the main page carries the device id in `language`.
                    var device = Store.Devices.TryGetValue(this["device_id"], out var d) || Store.Devices.TryGetValue(this["language"], out d) ? d : Store.ByUser(this["user_id"]);
                    return device?.Lang == "ar";
                }
            }
        }

        static object Ok(object data, bool ar, int code = 200) => new { code, message = ar ? "تم بنجاح" : "Success", data };
        static object Fail(int code, string message) => new { code, message };
        static string L(bool ar, string en, string arabic) => ar ? arabic : en;
        /// <summary>
        /// Null for an unrecognised code, so callers keep the stored language.
        /// </summary>
        static string Lang(string code) => code == "2" || code.StartsWith("ar") ? "ar" : code == "1" || code.StartsWith("en") ? "en" : null;
        static object NoCity(bool ar) => Fail(404, L(ar, "City not found", "المدينة غير موجودة"));
        /// <summary>
        /// Pages count from 1, and a page of 0 or less reads as 1; page 3 of size 5 skips 10 rows.
        /// </summary>
        static IEnumerable<T> Page<T>(IEnumerable<T> rows, int page, int size) => rows.Skip(Math.Max(page - 1, 0) * size).Take(size);

        static object Login(Form f)
        {
            var device = Store.Device(f["device_id"]);
            device.Token = f["device_token"];
            device.Type = f["device_type"];
            device.Lang = Lang(f["language"]) ?? device.Lang;
            // The app sends the city's id in city_name.
            if (Store.FindCity(f.Int("city_name")) != null) device.CityId = f.Int("city_name");
            var city = Store.FindCity(device.CityId);
            bool ar = device.Lang == "ar";
            return Ok(new { UserId = device.Id.ToString(), CityId = city.Id, Calendar = false, Moon = false, CityName = L(ar, city.En, city.Ar), ApiVersion = "1" }, ar);
        }

        /// <summary>The catalogue city nearest to the coordinate; this path's success code is 111.</summary>
        static object LatLong(Form f)
        {
            bool ar = f.Ar;
            double? lat = f.Num("search_latitude"), lng = f.Num("search_longitude");
            if (lat == null || lng == null) return Fail(400, L(ar, "Location not found", "الموقع غير موجود"));
            // Searches every city of every region, whatever the country; with no cities First
            // throws and the answer is code 500.
            var city = Store.Regions.SelectMany(r => r.Cities).OrderBy(c => Store.Km(lat.Value, lng.Value, c.Lat, c.Lng)).First();
            return Ok(new { CityId = city.Id, CityName = L(ar, city.En, city.Ar), EmirateCode = Store.RegionOf(city).Id }, ar, 111);
        }

        static object AllCities(Form f)
        {
            bool ar = f.Ar;
            int country = f.Int("country_id");
            var regions = Store.Regions.Where(r => r.Country == country).ToList();
            if (regions.Count == 0) return Fail(404, L(ar, "No cities for this country", "لا توجد مدن لهذه الدولة"));
            return Ok(regions.Select(r => new
            {
                CityId = r.Id, EmirateId = r.Id, CityName = L(ar, r.En, r.Ar), CountryId = r.Country,
                SubCities = r.Cities.Select(c => new { CityId = c.Id, CityName = L(ar, c.En, c.Ar), EmirateCode = r.Id, CountryId = r.Country })
            }), ar);
        }

        static object UpdateDeviceSettings(Form f)
        {
            var device = Store.Device(f["device_id"]);
            // The language is stored before the city check, so a failed request still changes it
            // and answers in the new language.
            device.Lang = Lang(f["language"]) ?? device.Lang;
            bool ar = device.Lang == "ar";
            // On an unknown city nothing else about the device changes.
            if (Store.FindCity(f.Int("city_id")) == null) return NoCity(ar);
            device.Type = f["device_type"];
            device.Notify = f.Flag("notification_status");
            device.CityId = f.Int("city_id");
            // A missing time_format means 24-hour.
            device.TimeFormat = f.Int("time_format", 24);
            device.Updated = DateTime.UtcNow;
            return new
            {
                code = 200, message = L(ar, "Settings saved", "تم حفظ الإعدادات"),
                data = new
                {
                    DeviceInfoId = device.Id, DeviceId = f["device_id"], DeviceToken = device.Token, DeviceType = device.Type, Language = device.Lang,
                    NotificationStatus = device.Notify, CityId = device.CityId, TimeFormat = device.TimeFormat,
                    CreatedOn = device.Created.ToString("MM/dd/yyyy HH:mm", Inv), UpdatedOn = device.Updated.ToString("MM/dd/yyyy HH:mm", Inv)
                }
            };
        }

        /// <summary>The six computed times of a day, then the user's own alarms of that day.</summary>
        static IEnumerable<PrayerRow> Prayers(City city, DateTime day, string userId, bool ar)
        {
            var h = Astro.PrayerHours(day, city.Lat, city.Lng, city.Tz);
            string pg = day.ToString("MM/dd/yyyy", Inv), ph = Store.HijriText(day), sunrise = Astro.Hm(h[1]);
            // Ten ids a day counted from 2000-01-01: 3 Jan 2000 gives 20, so its rows are 21 to
            // 26.
            int id = (int)(day - new DateTime(2000, 1, 1)).TotalDays * 10;
            for (int i = 0; i < 6; i++)
                yield return new PrayerRow(id + i + 1, i + 1, (ar ? sPrayersAr : sPrayersEn)[i], pg, ph, true, sunrise, Astro.Hm(h[i]), "0", "6");
            // In this iterator the lock is held until the caller finishes or disposes the
            // enumeration; callers here call ToList at once.
            lock (Store.Alarms)
            {
                foreach (var a in Store.Alarms.Where(a => a.User == userId && a.Date == day.Date).OrderBy(a => a.Time).ToList())
                    // The app sends its reminder switch as sound_id: "1" on, "2" off.
                    yield return new PrayerRow(1000000 + a.Id, a.TypeId, a.Text, pg, ph, a.Sound != "2", sunrise, a.Time, "1", a.Sound);
            }
        }

        /// <summary>The moon on the city's local noon of the day.</summary>
        static object Moon(City city, DateTime day, bool ar, bool selected)
        {
            // Local noon in UTC terms: with Tz 4 the moon is taken at 08:00.
            var (age, lit) = Astro.MoonPhase(day.Date.AddHours(12 - city.Tz));
            // 28 images: new, 6 waxing crescents, first quarter, 6 waxing gibbous, full, 7 waning gibbous, last quarter, 5 waning crescents.
            int image = age < 0.5 ? (int)Math.Round(age * 28) : age < 0.75 ? 14 + (int)Math.Round((age - 0.5) * 32) : (22 + (int)Math.Round((age - 0.75) * 24)) % 28;
            // Maps the 28 images onto the 8 phase names; the boundaries 0, 7, 14 and 22 are the
            // single-image phases.
            int phase = image == 0 ? 0 : image < 7 ? 1 : image == 7 ? 2 : image < 14 ? 3 : image == 14 ? 4 : image < 22 ? 5 : image == 22 ? 6 : 7;
            var (rise, set) = Astro.MoonRiseSet(day, city.Lat, city.Lng, city.Tz);
            return new
            {
                MoonGDate = day.ToString("MM/dd/yyyy", Inv), MoonImage = sMoonImages[image] + ".png", MoonPercentage = Math.Round(lit * 100).ToString(Inv),
                MoonName = (ar ? sPhasesAr : sPhasesEn)[phase], WeekDay = day.ToString("ddd", Inv), HijriDate = Store.HijriText(day), isSelected = selected,
                MoonRise = Astro.Hm(rise), MoonSet = Astro.Hm(set)
            };
        }

        /// <summary>The day's Hijri date, prayers (from the day before to a week after), events, quote and moon.</summary>
        static object AllData(Form f)
        {
            bool ar = f.Ar;
            var city = Store.FindCity(f.Int("city_id"));
            if (city == null) return NoCity(ar);
            if (f.Date("g_date") is not DateTime day) return Fail(400, L(ar, "Invalid date", "تاريخ غير صالح"));
            // Outside the Hijri calendar's range, as for a timetable: success without data, which the calendar shows as a day with no prayers, event or quote.
            if (day < Store.Uq.MinSupportedDateTime || day.AddYears(1) > Store.Uq.MaxSupportedDateTime) return new { code = 200, message = L(ar, "No data", "لا توجد بيانات"), data = new { } };
            var hijri = Store.Hijri(day);
            // One quote a day in rotation: day 7 with 5 quotes gives index 2.
            var quote = Store.Quotes[(int)(day - new DateTime(2000, 1, 1)).TotalDays % Store.Quotes.Count];
            return Ok(new
            {
                PrayerData = Enumerable.Range(-1, 9).SelectMany(i => Prayers(city, day.AddDays(i), f["user_id"], ar)).ToList(),
                EventsData = Store.Events.Select(e => (e, start: Store.NextStart(e, day))).Where(x => x.start <= day).Select(x => new
                {
                    GDate = x.start.ToString("dd/MM/yyyy", Inv), Duration = x.e.Duration.ToString(Inv), OccationName = L(ar, x.e.En, x.e.Ar), HDate = Store.HijriText(x.start)
                }),
                QuoteData = new[] { new
                {
                    QuoteId = quote.Id, Title = L(ar, quote.En, quote.Ar), Description = L(ar, quote.DescEn, quote.DescAr), GDate = quote.Date.ToString("dd/MM/yyyy", Inv),
                    HDate = Store.HijriText(quote.Date), Author = L(ar, quote.AuthorEn, quote.AuthorAr), Type = quote.Type
                } },
                MoonData = new[] { Moon(city, day, ar, true) },
                HijriDate = Store.HijriText(day), Day = hijri.d.ToString(Inv), Year = hijri.y.ToString(Inv), MonthName = Store.MonthName(hijri.m, ar),
                PdfUrl = "", NextDayFajr = Astro.Hm(Astro.PrayerHours(day.AddDays(1), city.Lat, city.Lng, city.Tz)[0])
            }, ar);
        }

        /// <summary>Optional prayers, with today's window in the user's city.</summary>
        static object PrayerTypes(Form f)
        {
            bool ar = f.Ar;
            // An unknown user gets city 1.
            var city = Store.FindCity(Store.ByUser(f["user_id"])?.CityId ?? 1);
            // The city's local date, taken from UTC plus the city's offset.
            var h = Astro.PrayerHours(DateTime.UtcNow.AddHours(city.Tz).Date, city.Lat, city.Lng, city.Tz);
            // p is {row in the prayer times, minutes}: {1, 15} is a quarter hour after h[1],
            // sunrise. Null gives an empty time.
            string At(int[] p) => p == null ? "" : Astro.Hm(h[p[0]] + p[1] / 60.0);
            return Ok(Store.Types.Select(t => new
            {
                PrayerTypeId = t.Id.ToString(Inv), PrayerTypeName = L(ar, t.En, t.Ar), StartTime = At(t.From), EndTime = At(t.To), PrayerDescription = L(ar, t.DescEn, t.DescAr)
            }), ar);
        }

        /// <summary>Adds (insert), changes (update) or removes (delete) a user's alarm; answers with the user's alarms of that day.</summary>
        static object UserAlarm(Form f)
        {
            bool ar = f.Ar;
            string user = f["user_id"];
            var device = Store.ByUser(user);
            if (device == null) return Fail(404, L(ar, "User not found", "المستخدم غير موجود"));
            var city = Store.FindCity(device.CityId);
            // Accepts "07:05" and "7:05".
            if (f.Date("gp_date") is not DateTime day || !TimeSpan.TryParseExact(f["change_prayertime"], new[] { @"hh\:mm", @"h\:mm" }, Inv, out var time))
                return Fail(400, L(ar, "Invalid date or time", "تاريخ أو وقت غير صالح"));
            lock (Store.Alarms)
            {
                int id = f.Int("useralaram_id");
                // Update and delete first remove the matching alarm of this user; insert removes
                // nothing. An update with an unknown id therefore just adds.
                Store.Alarms.RemoveAll(a => a.User == user && a.Id == id && f["action_mode"] != "insert");
                if (f["action_mode"] != "delete")
                {
                    // An update keeps its id; otherwise the id is the highest existing id plus
                    // one, or 1 when there are no alarms. A missing prayertype_id is stored as -1.
                    Store.Alarms.Add(new Alarm(id > 0 && f["action_mode"] == "update" ? id : Store.Alarms.Select(a => a.Id).DefaultIfEmpty().Max() + 1,
                        user, day, time.ToString(@"hh\:mm"), f.Int("prayertype_id", -1), f["prayertype_text"], f["sound_id"]));
                }
            }
            // Only the user's alarms of that day are returned, not the computed times.
            return Ok(Prayers(city, day, user, ar).Where(p => p.IsUserAlaram == "1").ToList(), ar);
        }

        /// <summary>Mosques within the radius (km) that match the flags and type, nearest first, three a page.</summary>
        static object NearByMosque(Form f)
        {
            bool ar = f.Ar;
            double? lat = f.Num("latitude"), lng = f.Num("longitude");
            if (lat == null || lng == null) return Fail(400, L(ar, "Location not found", "الموقع غير موجود"));
            bool women = f.Flag("woman_corner"), special = f.Flag("specials_places");
            // Radius defaults to 10 km; type 0 matches every type.
            int type = f.Int("mosque_type"), radius = f.Int("radius", 10);
            var rows = Store.Mosques.Select(m => (m, km: Store.Km(lat.Value, lng.Value, m.Lat, m.Lng)))
                .Where(x => x.km <= radius && (!women || x.m.Women) && (!special || x.m.Special) && (type == 0 || x.m.Type == type))
                .OrderBy(x => x.km);
            return Ok(Page(rows, f.Int("page", 1), 3).Select(x => new
            {
                MosqueId = x.m.Id, MosqueName = L(ar, x.m.En, x.m.Ar), MosqueDescription = L(ar, $"Room for {x.m.Places} worshippers", $"يتسع لـ {x.m.Places} مصل"),
                Address = L(ar, x.m.AddrEn, x.m.AddrAr), MosqueImage = "", IsActive = true, WomanCorner = x.m.Women,
                Latitude = x.m.Lat.ToString(Inv), Longitude = x.m.Lng.ToString(Inv), Distance = x.km.ToString("0.00", Inv),
                SpecialsPlaces = x.m.Special, MosqueType = x.m.Type.ToString(Inv), PlacesNumber = x.m.Places
            }), ar);
        }

        /// <summary>Events kept in the asked calendar (1 Hijri, 2 Gregorian), next occurrence first, five a page.</summary>
        static object AllEvents(Form f)
        {
            bool ar = f.Ar;
            var today = DateTime.UtcNow.Date;
            // date_type defaults to 1, Hijri.
            var rows = Store.Events.Where(e => e.Type == f.Int("date_type", 1)).Select(e => (e, start: Store.NextStart(e, today))).OrderBy(x => x.start);
            return Ok(Page(rows, f.Int("Page", 1), 5).Select(x =>
            {
                var h = Store.Hijri(x.start);
                return new
                {
                    EventId = x.e.Id, Title = L(ar, x.e.En, x.e.Ar), Description = L(ar, x.e.DescEn, x.e.DescAr), HijriDate = Store.HijriText(x.start),
                    GeorgianDate = x.start.ToString("dd/MM/yyyy", Inv), Duration = x.e.Duration, DateType = x.e.Type, Day = h.d, Year = h.y, MonthName = Store.MonthName(h.m, ar)
                };
            }), ar);
        }

        /// <summary>Quotes, newest first, five a page.</summary>
        static object AllQuotes(Form f)
        {
            bool ar = f.Ar;
            return Ok(Page(Store.Quotes.OrderByDescending(q => q.Date), f.Int("Page", 1), 5).Select(q =>
            {
                var h = Store.Hijri(q.Date);
                return new
                {
                    QuoteId = q.Id, Title = L(ar, q.En, q.Ar), Description = L(ar, q.DescEn, q.DescAr), Type = q.Type, IsSeen = false,
                    GeorgianDate = q.Date.ToString("dd/MM/yyyy", Inv), HijriDate = Store.HijriText(q.Date), Author = L(ar, q.AuthorEn, q.AuthorAr),
                    Day = h.d, Year = h.y, MonthName = Store.MonthName(h.m, ar)
                };
            }), ar);
        }

        /// <summary>Notifications, newest first, five a page.</summary>
        static object AllNotifications(Form f)
        {
            bool ar = f.Ar;
            return Ok(Page(Store.Notes.OrderByDescending(n => n.Date), f.Int("Page", 1), 5).Select(n => new
            {
                NotificationId = n.Id, Title = L(ar, n.En, n.Ar), Description = L(ar, n.DescEn, n.DescAr), Type = n.Type, IsSeen = false,
                Date = n.Date.ToString("dd/MM/yyyy", Inv), GeorgianDate = n.Date.ToString("yyyy-MM-dd", Inv), HijriDate = Store.HijriText(n.Date), DateType = 2, Duration = n.Duration
            }), ar);
        }

        /// <summary>The moon (and the prayer times) for the seven days from g_date.</summary>
        static object PrayerGraph(Form f)
        {
            bool ar = f.Ar;
            var city = Store.FindCity(f.Int("city_id"));
            if (city == null) return NoCity(ar);
            if (f.Date("g_date") is not DateTime day) return Fail(400, L(ar, "Invalid date", "تاريخ غير صالح"));
            // Seven days starting with g_date itself.
            var days = Enumerable.Range(0, 7).Select(i => day.AddDays(i)).ToList();
            return Ok(new
            {
                SunData = days.Select(d => new { PrayerDateFinal = d.ToString("MM/dd/yyyy", Inv), PrayerData = Prayers(city, d, f["user_id"], ar).ToList() }),
                MoonData = days.Select((d, i) => Moon(city, d, ar, i == 0))
            }, ar);
        }

        /// <summary>Writes the timetable PDF (Gregorian or Hijri month or year, or Ramadan) and answers its file name.</summary>
        static object Timetable(Form f, string kind)
        {
            bool ar = f.Ar;
            var city = Store.FindCity(f.Int("city_id"));
            if (city == null) return NoCity(ar);
            if (f.Date("g_date") is not DateTime day) return Fail(400, L(ar, "Invalid date", "تاريخ غير صالح"));
            // Outside the Hijri calendar's range there is no timetable: success without a file, which the app reads as "no data".
            if (day < Store.Uq.MinSupportedDateTime || day.AddYears(1) > Store.Uq.MaxSupportedDateTime) return new { code = 200, message = L(ar, "No data", "لا توجد بيانات"), filename = (string)null };
            var (_, hm, hy) = Store.Hijri(day);
            // The Gregorian calendar is set so that "MMMM yyyy" names a Gregorian month in Arabic
            // as well.
            var culture = new CultureInfo(ar ? "ar-AE" : "en-US") { DateTimeFormat = { Calendar = new GregorianCalendar() } };
            // Hijri months run from day 1 for the month's length: a 29-day month ends 28 days
            // after its first day. Any other kind is Ramadan (month 9) of the day's Hijri year,
            // even after that Ramadan has passed.
            var (from, to, period) = kind switch
            {
                "gmonth" => (new DateTime(day.Year, day.Month, 1), new DateTime(day.Year, day.Month, 1).AddMonths(1).AddDays(-1), day.ToString("MMMM yyyy", culture)),
                "gyear" => (new DateTime(day.Year, 1, 1), new DateTime(day.Year, 12, 31), day.Year.ToString(Inv)),
                "hmonth" => (Store.FromHijri(hy, hm, 1), Store.FromHijri(hy, hm, 1).AddDays(Store.Uq.GetDaysInMonth(hy, hm) - 1), Store.MonthName(hm, ar) + " " + hy),
                "hyear" => (Store.FromHijri(hy, 1, 1), Store.FromHijri(hy + 1, 1, 1).AddDays(-1), hy.ToString(Inv)),
                _ => (Store.FromHijri(hy, 9, 1), Store.FromHijri(hy, 9, 1).AddDays(Store.Uq.GetDaysInMonth(hy, 9) - 1), Store.MonthName(9, ar) + " " + hy)
            };
            string title = L(ar, "Prayer times", "مواقيت الصلاة") + " " + L(ar, city.En, city.Ar) + " " + period;
            // The name depends only on kind, city, first day and language, for example
            // gmonth-3-20240301-en.pdf; a repeat request reuses the same name.
            string name = Pdf.Write($"{kind}-{city.Id}-{from:yyyyMMdd}-{(ar ? "ar" : "en")}.pdf", title, city, from, to, ar, ar ? sPrayersAr : sPrayersEn);
            return new { code = 200, message = L(ar, "Success", "تم بنجاح"), filename = name };
        }
    }
}
