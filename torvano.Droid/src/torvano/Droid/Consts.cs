/*
 * Holds the shared string keys and integer codes used across the app. SharedPrefs names the
 * preferences file and its keys, BundleExtras holds more key strings, FragmentVar numbers 0 to 4,
 * and OtherConstants holds the codes "1" to "6" plus two more strings. Most members are static
 * fields, not constants, so they are read at run time; the const strings in OtherConstants are
 * copied into callers when compiled.
 */
using System;

namespace torvano.Droid
{
    public class Consts
    {
        public Consts()
        {
        }

        public static class SharedPrefs
        {
            /// <summary>
            /// File name used by every UserPreferenceManager overload that takes no file name.
            /// Changing it leaves values saved under the old name unread.
            /// </summary>
            public static string PREFERENCE_NAME = "Torreria";
            public static string PREF_USER_ID = "user_id";
            public static string PREF_CITY_ID = "city_id";
            public static string PREF_CITY = "city";
            public static string PREF_PRAYER_ALARM = "prayer_alarm";
            public static string PREF_NOTIF_STATUS = "notif_status";
            public static string PREF_IS_FIRST_LAUNCH = "is_first_launch";
            /// <summary>
            /// Key under which changeLanguage saves the language code and GetDeviceLanguage reads
            /// it.
            /// </summary>
            public static string PREF_LANGUAGE = "language";
            public static string PREF_MOON_SYNCH = "moon_synch";
            public static string PREF_PRAYER_SYNCH = "prayer_synch";
            public static string PREF_NAME = "name";
            public static string PREF_EMAIL = "email";
            public static string PREF_PHONE = "phone";
            public static string PREF_REMEMBER_ME = "remember_me";
            public static string PREF_LASTSYNCH_DATE = "last_synch_date";
            public static string PREF_RATE = "rating";
            public static string PREF_LOCATION_MODE = "mode_location";
        }

        public static class BundleExtras
        {
            public static string PRAYERS = "prayers";
            public static string GREGORIAN_DATE = "gregorian_date";
            public static string HIJRI_DATE = "hijri_date";
            public static string ALARM_DATA_MODEL = "alramModel";
            public static string QUESTION_ANS_ID = "question_ans_id";
            public static string PDF_URL = "pdf_url";
        }

        public static class FragmentVar
        {
            public static int FRAGMENT_HAPPINESS = 0;
            public static int FRAGMENT_LUNAR = 1;
            public static int FRAGMENT_NOTIFICATION = 2;
            public static int FRAGMENT_MOSQUE = 3;
            public static int FRAGMENT_DASHBOARD = 4;
        }

        public static class OtherConstants
        {
            public const string Silent = "1";
            public const string Beep1 = "2";
            public const string Beep2 = "3";
            public const string Adhan = "4";
            public const string Adhan_Ajman = "5";
            public const string Adhan_Dubai = "6";



            public const string ACTION_ALARM_SPECIFIC = "CREATE_ALARM";

            public static String ANDROID = "android";
        }
    }
}
