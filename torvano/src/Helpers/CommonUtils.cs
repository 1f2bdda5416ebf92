using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using FormsEssentials;
using FormsEssentials.Helper;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Torreria.Models.Home;
using Torreria.Models.PrayerGraph;
using torvano.AppResources;
using torvano.DependencyServices;
using torvano.Models;
using torvano.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace torvano.Helpers
{
    /// <summary>
    /// Shared helpers of the app's pages and view models: device facts, dates and times in the
    /// formats the server uses, links and sharing, alerts, and the prayer reminders.
    /// </summary>
    public static class CommonUtils
    {
        private const string DeviceIdKey = "key_DeviceId";

        /// <summary>
        /// Al-Jumuah, which the prayer list adds on Fridays at 13:15 (PrayerViewModel), and the
        /// type id the alarm handler announces an iqamah by.
        /// </summary>
        private const int JumuahTypeId = 77;
        private const int JumuahTimeId = 922282;
        private const int IqamahTypeId = 9;

        private static readonly string[] HijriMonthsEn = { "Muharram", "Safar", "Rabi I", "Rabi II", "Jumada I", "Jumada II", "Rajab", "Shaban", "Ramadan", "Shawwal", "Dhulkaada", "Dhulhajja" };
        private static readonly string[] HijriMonthsAr = { "محرم", "صفر", "ربيع الأول", "ربيع الآخر", "جمادى الأولى", "جمادى الآخرة", "رجب", "شعبان", "رمضان", "شوال", "ذو القعدة", "ذو الحجة" };

        /// <summary>
        /// The server knows the device by this id. The platform gives apps no lasting id, so one is
        /// made on first use and kept.
        /// </summary>
        public static string DeviceId
        {
            get
            {
                var deviceId = Preferences.Get(DeviceIdKey, null);
                if (string.IsNullOrEmpty(deviceId))
                {
                    deviceId = Guid.NewGuid().ToString("N");
                    Preferences.Set(DeviceIdKey, deviceId);
                }
                return deviceId;
            }
        }

        public static bool IsConnected
        {
            get { return Connectivity.NetworkAccess == NetworkAccess.Internet; }
        }

        /// <summary>
        /// The tables kept offline: the downloaded prayer rows and the moon week.
        /// </summary>
        public static Type[] DataBaseTypes
        {
            get { return new[] { typeof(Prayer), typeof(MoonData) }; }
        }

        /// <summary>
        /// Every alert of the app is styled alike, in the reading direction of the language chosen
        /// last, which may have changed since the shared settings were made.
        /// </summary>
        public static DialogSettings CommonAlertConfig()
        {
            GlobalSettings.DialogSettings.FlowDirection = FormsConstants.AppFlowDirection;
            return GlobalSettings.DialogSettings;
        }

        public static void AnalyticsSetCurrentScreen(string screenName, string screenClass)
        {
            try
            {
                Plugin.FirebaseAnalytics.CrossFirebaseAnalytics.Current.SetCurrentScreen(screenName, screenClass);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens web pages, maps directions and the like in the app the device picks for them.
        /// </summary>
        public static async Task OpenURLAsync(string url)
        {
            try
            {
                await Launcher.OpenAsync(url);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public static async Task ShareURLAsync(string url, string message)
        {
            try
            {
                await Share.RequestAsync(new ShareTextRequest
                {
                    Uri = url,
                    Text = message,
                    Title = LocalizationResources.shareApp
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Invariant, because these strings go to the server and are parsed back: a Gregorian date
        /// with Latin digits whatever the language.
        /// </summary>
        public static string ToConvertDateToString(DateTime date, string format)
        {
            return date.ToString(format, CultureInfo.InvariantCulture);
        }

        public static DateTime ToGetDateFormat(string date, string format)
        {
            return DateTime.ParseExact(date, format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Turns the server's "HH:mm" into the clock the user chose. The 12-hour form uses the
        /// culture that the calendar page parses it back with; a time that cannot be read is
        /// returned as it came.
        /// </summary>
        public static string ToConvert24to12(string time)
        {
            DateTime dateTime;
            if (!DateTime.TryParseExact(time, new[] { "HH:mm", "H:mm", "HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
            {
                return time;
            }

            if (Settings.IS24Hour)
            {
                return dateTime.ToString("HH:mm", CultureInfo.InvariantCulture);
            }

            var culture = new CultureInfo(GlobalSettings.Language == AppLanguage.Arabic ? "ar-AE" : "en-US");
            return dateTime.ToString("h:mm tt", culture);
        }

        /// <summary>
        /// The name of a Hijri month from its number ("09" or "9"), in the app's language; any
        /// other value is returned as it came.
        /// </summary>
        public static string Higrimonthtoletter(string month)
        {
            int number;
            if (!int.TryParse(month, out number) || number < 1 || number > 12)
            {
                return month;
            }

            return GlobalSettings.Language == AppLanguage.Arabic ? HijriMonthsAr[number - 1] : HijriMonthsEn[number - 1];
        }

        /// <summary>
        /// The moon page's week starts on Sunday (index 0): with one argument this gives the Sunday
        /// of the date's week, and with a week's Sunday and an index that week's day.
        /// </summary>
        public static DateTime ToDateFromWeekAndDayBase(DateTime date, int dayIndex = 0)
        {
            return date.Date.AddDays(dayIndex - (int)date.DayOfWeek);
        }

        /// <summary>
        /// Schedules again all prayer reminders from the downloaded prayer rows: the old ones are
        /// cancelled first, so a change of city, sound, iqamah or the switch never leaves stale
        /// alarms. A prayer switched off in the notification list gets neither adhan nor iqamah;
        /// the iqamah follows the minutes chosen on the prayer's edit page.
        /// </summary>
        public static Task LocalNotification()
        {
            try
            {
                var service = DependencyService.Get<ILocalNotificationService>();
                if (service == null)
                {
                    return Task.CompletedTask;
                }

                foreach (var scheduled in Settings.LocalNotificationList)
                {
                    service.Cancel(scheduled.PrayerTimeId);
                }

                if (!Settings.IsNotificationEnable)
                {
                    return Task.CompletedTask;
                }

                var now = DateTime.Now;
                var switchedOff = Settings.PrayerNotificationModelList.Where(x => !x.IsTrue).Select(x => x.Id).ToList();
                var prayerSettings = Settings.SelectedPrayerTime ?? new List<Prayer>();
                var fridays = new List<DateTime>();

                foreach (var prayer in DataManager<Prayer>.Instance.GetAll())
                {
                    DateTime prayerTime;
                    try
                    {
                        prayerTime = prayer.PrayerTimeDate;
                    }
                    catch (Exception)
                    {
                        // A row whose date or time cannot be read has no time to ring at.
                        continue;
                    }

                    if (prayerTime.DayOfWeek == DayOfWeek.Friday && !fridays.Contains(prayerTime.Date))
                    {
                        fridays.Add(prayerTime.Date);
                    }

                    // A user's own alarm saved with its reminder switched off is not active.
                    if (switchedOff.Contains(prayer.PrayerTypeId) || !prayer.IsActive)
                    {
                        continue;
                    }

                    // The service moves a past time to the next day, so only times to come are given.
                    if (prayerTime > now)
                    {
                        prayer.FinalDateTime = prayerTime;
                        service.LocalNotification(prayer);
                    }

                    var setting = prayerSettings.FirstOrDefault(x => x.PrayerTypeId == prayer.PrayerTypeId);
                    if (setting != null && setting.IsIkamaEnable && setting.IkamaMinAfterPrayer > 0
                        && Enum.IsDefined(typeof(PrayerEnums), prayer.PrayerTypeId)
                        && prayerTime.AddMinutes(setting.IkamaMinAfterPrayer) > now)
                    {
                        // The iqamah has its own alarm and notification id, counted down from the
                        // top so that it meets no prayer's id.
                        service.LocalNotification(new Prayer
                        {
                            PrayerTimeId = prayer.PrayerTimeId,
                            PrayerWithIKamahId = (int.MaxValue - prayer.PrayerTimeId).ToString(),
                            PrayerTypeId = IqamahTypeId,
                            PrayerType = prayer.PrayerType,
                            PGDate = prayer.PGDate,
                            PrayerTime = prayer.PrayerTime,
                            FinalDateTime = prayerTime.AddMinutes(setting.IkamaMinAfterPrayer)
                        });
                    }
                }

                foreach (var friday in fridays)
                {
                    var jumuahTime = friday.AddHours(13).AddMinutes(15);
                    if (jumuahTime > now)
                    {
                        service.LocalNotification(new Prayer
                        {
                            PrayerTimeId = JumuahTimeId,
                            PrayerTypeId = JumuahTypeId,
                            PrayerType = LocalizationResources.AlJumuah,
                            PGDate = ToConvertDateToString(friday, "MM/dd/yyyy"),
                            PrayerTime = "13:15",
                            FinalDateTime = jumuahTime
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The device's position, or null when it has none or location is refused.
        /// </summary>
        public static async Task<Location> GetUserLocation()
        {
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();
                if (location == null)
                {
                    location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));
                }
                return location;
            }
            catch (Exception ex)
            {
                ex.LogException();
                return null;
            }
        }

        public static async Task ShowValidationMessage(string message)
        {
            await NavigationServices.DisplayAlert(message, LocalizationResources.ok, CommonAlertConfig());
        }

        /// <summary>
        /// Replaces the current page by the given one: it goes below the current page, which is
        /// then closed, so Back returns to where the current page was opened from.
        /// </summary>
        public static async Task InsertPageBefore(Page page, bool animated)
        {
            var navigation = Application.Current.MainPage.Navigation;
            navigation.InsertPageBefore(page, navigation.NavigationStack.Last());
            await navigation.PopAsync(animated);
        }

        /// <summary>
        /// Asks for the permission when it is not granted yet, and gives the resulting status.
        /// </summary>
        public static async Task<PermissionStatus> CheckPermissions(Permission permission)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                if (results.ContainsKey(permission))
                {
                    status = results[permission];
                }
            }
            return status;
        }
    }
}
