/*
 * Persists user settings and cached data in Xamarin.Essentials Preferences, each under its own key
 * constant, while the credentials go to SecureStorage. Scalar properties call Preferences.Get and
 * Set directly with a per-key default, so a fresh install reads the defaults. Object and list
 * properties store the text made by the Serialize extension and read it back with Deserialize.
 * When the key is missing, they return null, a built-in list or a new empty list. Apart from
 * Username and Password, nothing is held in memory, so every getter reads storage again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FormsEssentials;
using torvano.Models;
using Plugin.FirebaseAnalytics;

namespace torvano.Helpers
{
    public static class Settings
    {
        /// <summary>
        /// Each key string identifies where its setting is stored. Changing a key makes existing
        /// installs lose the stored value and fall back to the default.
        /// </summary>
        private const string SelectedLanguageKey = "key_SelectedLanguage";
        private const string Locationkey = "key_Location";
        private const string LoginModelkey = "key_LoginModel";
        private const string MoonModelkey = "key_MoonModel";

        /// <summary>
        /// These mirror the last value read from or written to SecureStorage by the credential
        /// methods below. They stay null until one of those methods has run.
        /// </summary>
        public static string Username;
        public static string Password;
        /// <summary>
        /// default(DateTime) is DateTime.MinValue, so LastNotificationDate reads as that minimum
        /// until it is first set.
        /// </summary>
        private static readonly DateTime LastNotificationDateDefault = default;
        private const string LastNotificationDatekey = "key_LastNotificationDate";
        private static readonly string UserIdDefault = string.Empty;
        private const string UserIdkey = "key_UserId";
        /// <summary>
        /// CityId and LocationMode are stored as strings and both default to "1", not to a number.
        /// </summary>
        private static readonly string CityIdDefault = "1";
        private const string CityIdkey = "key_CityId";
        private static readonly string LocationModeDefault = "1";
        private const string LocationModekey = "key_LocationMode";
        private static readonly string FCMTokenDefault = string.Empty;
        private const string FCMTokenkey = "key_FCMToken";
        private static readonly bool NotifyStatusDefault = true;
        private const string NotifyStatuskey = "key_NotifyStatus";
        private static readonly bool IS24HourDefault = true;
        private const string IS24Hourkey = "key_IS24Hour";
        private static readonly bool MoonChangedDefault = false;
        private const string MoonChangedkey = "key_MoonChanged";
        private static readonly bool IsStartFirstTimeAppkeyDefault = false;
        private const string IsStartFirstTimeAppkey = "key_IsStartFirstTimeAppkey";
        private static readonly bool MoonSyncDefault = false;
        private const string MoonSynckey = "key_MoonSync";
        private static readonly bool AppRatedDefault = false;
        private const string AppRatedKey = "key_AppRated";
        /// <summary>
        /// These object and list keys have no default constants. Each getter below picks its own
        /// fallback when the key is missing.
        /// </summary>
        private const string SelectedPrayerTimeKey = "key_selectedPrayerTime";
        private const string PrayerNotificationModelListKey = "key_PrayerNotificationModelList";
        private const string LocalNotificationListKey = "key_LocalNotificationListKey";
        private const string LocalNotificationPrayerTimeIdKey = "key_LocalNotificationPrayerTimeIdKey";
        private static readonly bool NotificationDefault = true;
        private const string Notificationkey = "key_Notification";

        private static readonly string HijriYearDefault = string.Empty;
        private const string HijriYearKey = "key_HijriYear";

        private static readonly string MonthNameGregDefault = string.Empty;
        private const string MonthNameGregKey = "key_MonthNameGreg";

        private static readonly string YearNameGregDefault = string.Empty;
        private const string YearNameGregKey = "key_YearNameGreg";

        private static readonly string MonthNameCalendarDefault = string.Empty;
        private const string MonthNameCalendarKey = "key_MonthNameCalendar";

        private static readonly string GregorianPdfUrlDefault = string.Empty;
        private const string GregorianPdfUrlKey = "key_GregorianPdfUrl";

        private static readonly string HijriPdfUrlDefault = string.Empty;
        private const string HijriPdfUrlKey = "key_HijriPdfUrl";

        private static readonly string MoonHijriDateDefault = string.Empty;
        private const string MoonHijriDateKey = "key_MoonHijriDate";

        private static readonly bool IsAppFirstDefault = true;
        private const string IsAppFirstKey = "key_IsAppFirst";

        private static readonly int DefaultCityIdDefault = 1;
        private const string DefaultCityIdkey = "DefaultCityId_Key";

        private static readonly int DefaultLanguageIdDefault = 1;
        private const string DefaultLanguageIdkey = "DefaultLanguageId_Key";

        /// <summary>
        /// Preferences.Clear removes every key stored through Preferences, so all the properties
        /// below fall back to their defaults. SecureStorage credentials and the static Username and
        /// Password fields are not touched.
        /// </summary>
        public static void ClearEverything()
        {
            Xamarin.Essentials.Preferences.Clear();
        }

        public static async Task<string> GetUserName()
        {
            // SecureStorage.GetAsync yields null when nothing is stored, and that null also
            // replaces any earlier cached Username.
            Username = await Xamarin.Essentials.SecureStorage.GetAsync("Username");
            return Username;
        }

        public static async Task SetUserName(string userName)
        {
            // The cached field changes only after the secure write finishes; if SetAsync throws,
            // Username keeps its previous value.
            await Xamarin.Essentials.SecureStorage.SetAsync("Username", userName);
            Username = userName;
        }

        public static async Task<string> GetPassword()
        {
            // Same pattern as GetUserName: the secure read result, null included, overwrites the
            // cached Password.
            Password = await Xamarin.Essentials.SecureStorage.GetAsync("Password");
            return Password;
        }

        public static async Task SetPassword(string password)
        {
            // The field is updated only after SetAsync completes, matching SetUserName.
            await Xamarin.Essentials.SecureStorage.SetAsync("Password", password);
            Password = password;
        }

        public static LanguageModel SelectedLanguage
        {
            get
            {
                // Passing null as the default makes Get return null for a missing key. The
                // IsNullOrEmpty check then treats that the same as an empty stored value.
                var prefSelectedLanguage = Xamarin.Essentials.Preferences.Get(SelectedLanguageKey, null);
                if (string.IsNullOrEmpty(prefSelectedLanguage))
                {
                    // The English fallback comes from App.Languages() and is not saved, so it is
                    // looked up again on every read. FirstOrDefault yields null if that list has
                    // no English entry.
                    return App.Languages().FirstOrDefault(x => x.Language == AppLanguage.English);
                }

                // Changes made to the returned model are not written back. Only the setter
                // persists a language.
                return prefSelectedLanguage.Deserialize<LanguageModel>(false);
            }
            set
            {
                // The setter passes the value straight to the Serialize extension and never
                // removes the key, so the stored text is whatever Serialize produces for the value
                // given.
                Xamarin.Essentials.Preferences.Set(SelectedLanguageKey, value.Serialize());
            }
        }

        public static DateTime LastNotificationDate
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(LastNotificationDatekey, LastNotificationDateDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(LastNotificationDatekey, value);
            }
        }

        public static string UserId
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(UserIdkey, UserIdDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(UserIdkey, value);
            }
        }

        public static string CityId
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(CityIdkey, CityIdDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(CityIdkey, value);
            }
        }

        public static string LocationMode
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(LocationModekey, LocationModeDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(LocationModekey, value);
            }
        }

        public static string FCMToken
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(FCMTokenkey, FCMTokenDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(FCMTokenkey, value);
            }
        }

        public static bool NotifyStatus
        {
            get
            {
                // NotifyStatus defaults to true. IsNotificationEnable, further down, also defaults
                // to true but uses a different key, so the two can differ once either one is set.
                return Xamarin.Essentials.Preferences.Get(NotifyStatuskey, NotifyStatusDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(NotifyStatuskey, value);
            }
        }

        public static bool IS24Hour
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(IS24Hourkey, IS24HourDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(IS24Hourkey, value);
            }
        }

        /// <summary>
        /// MoonChanged and MoonSync both default to false and are stored independently; nothing
        /// here sets one when the other changes.
        /// </summary>
        public static bool MoonChanged
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(MoonChangedkey, MoonChangedDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(MoonChangedkey, value);
            }
        }

        public static bool MoonSync
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(MoonSynckey, MoonSyncDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(MoonSynckey, value);
            }
        }

        public static bool AppRated
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(AppRatedKey, AppRatedDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(AppRatedKey, value);
            }
        }

        public static bool IsStartFirstTime
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(IsStartFirstTimeAppkey, IsStartFirstTimeAppkeyDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(IsStartFirstTimeAppkey, value);
            }
        }

        public static Torreria.Models.City.Location Location
        {
            get
            {
                // Unlike SelectedLanguage, a missing Location yields null rather than a fallback,
                // so callers must handle having no stored location.
                var prefLocation = Xamarin.Essentials.Preferences.Get(Locationkey, null);
                if (string.IsNullOrEmpty(prefLocation))
                {
                    return null;
                }

                return prefLocation.Deserialize<Torreria.Models.City.Location>(false);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(Locationkey, value.Serialize());
            }
        }

        public static Torreria.Models.Home.LoginModel LoginModel
        {
            get
            {
                // LoginModel follows the same pattern: a missing or empty stored string yields
                // null.
                var prefloginModel = Xamarin.Essentials.Preferences.Get(LoginModelkey, null);
                if (string.IsNullOrEmpty(prefloginModel))
                {
                    return null;
                }

                return prefloginModel.Deserialize<Torreria.Models.Home.LoginModel>(false);
            }
            set
            {
                // The model is saved first. Its UserId is then passed to Firebase Analytics as the
                // analytics user id, so both happen on every assignment. Assigning null ends in an
                // exception, at the latest a NullReferenceException when value.UserId is read.
                Xamarin.Essentials.Preferences.Set(LoginModelkey, value.Serialize());
                CrossFirebaseAnalytics.Current.SetUserId(value.UserId);
            }
        }

        public static Torreria.Models.PrayerGraph.MoonData MoonData
        {
            get
            {
                // MoonData also returns null when nothing is stored under MoonModelkey.
                var prefloginModel = Xamarin.Essentials.Preferences.Get(MoonModelkey, null);
                if (string.IsNullOrEmpty(prefloginModel))
                {
                    return null;
                }

                return prefloginModel.Deserialize<Torreria.Models.PrayerGraph.MoonData>(false);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(MoonModelkey, value.Serialize());
            }
        }

        public static List<Torreria.Models.Home.Prayer> SelectedPrayerTime
        {
            get
            {
                // Here the default passed to Get is string.Empty rather than null. Either way, the
                // IsNullOrEmpty check returns null for a missing list.
                var prefSelectedPrayerTime = Xamarin.Essentials.Preferences.Get(SelectedPrayerTimeKey, string.Empty);
                if (string.IsNullOrEmpty(prefSelectedPrayerTime))
                {
                    return null;
                }

                return prefSelectedPrayerTime.Deserialize<List<Torreria.Models.Home.Prayer>>(false);
            }
            set
            {
                // The whole list is serialized and stored under one key, so each assignment
                // replaces the previous list entirely.
                Xamarin.Essentials.Preferences.Set(SelectedPrayerTimeKey, value.Serialize());
            }
        }

        public static List<PrayerNotificationModel> PrayerNotificationModelList
        {
            get
            {
                var prefPrayerNotification = Xamarin.Essentials.Preferences.Get(PrayerNotificationModelListKey, null);
                if (string.IsNullOrEmpty(prefPrayerNotification))
                {
                    // With nothing stored, the built-in ListPrayers.ListPrayerNotificationModels
                    // list is returned as it is and not saved. The key stays absent until the
                    // setter runs.
                    return ListPrayers.ListPrayerNotificationModels;
                }

                return prefPrayerNotification.Deserialize<List<PrayerNotificationModel>>(false);
            }
            set
            {
                // Assigning the list, such as one edited after reading the default, is the only
                // way to store it under PrayerNotificationModelListKey.
                Xamarin.Essentials.Preferences.Set(PrayerNotificationModelListKey, value.Serialize());
            }
        }


        public static List<LocalNotificationModel> LocalNotificationList
        {
            get
            {
                var prefloginModel = Xamarin.Essentials.Preferences.Get(LocalNotificationListKey, null);
                if (string.IsNullOrEmpty(prefloginModel))
                {
                    // A missing list reads as a new empty list, so callers can add to it without a
                    // null check. The additions persist only when the list is assigned back
                    // through the setter.
                    return new List<LocalNotificationModel>();
                }

                return prefloginModel.Deserialize<List<LocalNotificationModel>>(false);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(LocalNotificationListKey, value.Serialize());
            }
        }
        public static List<int> LocalNotificationListPrayerTimeId
        {
            get
            {
                var prefloginModel = Xamarin.Essentials.Preferences.Get(LocalNotificationPrayerTimeIdKey, null);
                if (string.IsNullOrEmpty(prefloginModel))
                {
                    // As with LocalNotificationList, an edit such as reading the list, calling
                    // Add(5) and dropping it is lost; the list must be assigned back to keep the
                    // new id.
                    return new List<int>();
                }

                return prefloginModel.Deserialize<List<int>>(false);
            }
            set
            {
                // The id list is stored under its own key, separate from LocalNotificationList,
                // and this class does not keep the two lists in step.
                Xamarin.Essentials.Preferences.Set(LocalNotificationPrayerTimeIdKey, value.Serialize());
            }
        }


        public static bool IsNotificationEnable
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(Notificationkey, NotificationDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(Notificationkey, value);

            }
        }

        public static string MonthNameGreg
        {
            get
            {
                // These calendar strings and PDF address strings return their empty-string
                // defaults when unset, never null.
                return Xamarin.Essentials.Preferences.Get(MonthNameGregKey, MonthNameGregDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(MonthNameGregKey, value);
            }
        }

        public static string YearNameGreg
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(YearNameGregKey, YearNameGregDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(YearNameGregKey, value);
            }
        }

        public static string HijriYear
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(HijriYearKey, HijriYearDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(HijriYearKey, value);
            }
        }

        public static string MonthNameCalendar
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(MonthNameCalendarKey, MonthNameCalendarDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(MonthNameCalendarKey, value);
            }
        }

        public static string GregorianPdfUrl
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(GregorianPdfUrlKey, GregorianPdfUrlDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(GregorianPdfUrlKey, value);
            }
        }


        public static string HijriPdfUrl
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(HijriPdfUrlKey, HijriPdfUrlDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(HijriPdfUrlKey, value);
            }
        }


        public static string MoonHijriDate
        {
            get
            {
                return Xamarin.Essentials.Preferences.Get(MoonHijriDateKey, MoonHijriDateDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(MoonHijriDateKey, value);
            }
        }

        public static bool IsAppFirst
        {
            get
            {
                // IsAppFirst defaults to true while IsStartFirstTime defaults to false. They are
                // separate keys, so on a fresh install the two read differently until each is set.
                return Xamarin.Essentials.Preferences.Get(IsAppFirstKey, IsAppFirstDefault);
            }
            set
            {
                Xamarin.Essentials.Preferences.Set(IsAppFirstKey, value);
            }
        }
    }
}
