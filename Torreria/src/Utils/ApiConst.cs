/*
 * Holds the server addresses, endpoint paths and field names the client uses to talk to the
 * prayer-portal API, plus a success status code. Every address starts from SERVER_URL, which reads
 * an environment variable each time it is accessed. The other address fields read it only once,
 * when the class is first initialized. The endpoint constants are relative paths, and the API_
 * constants are key names for request and response data.
 */
using System;

namespace Torreria.Utils
{
    public static class ApiConst
    {
        /// <summary>
        /// This field is static readonly, so SERVER_URL is read only once, at type initialization.
        /// Setting TORRERIA_SERVER after the class is first used changes SERVER_URL but not this
        /// field or the other addresses built from it. With no variable set, the value is the
        /// default server followed by api/.
        /// </summary>
        public static readonly string TORRERIA_BASE_URL = SERVER_URL + "api/";
        public static readonly string TORRERIA_BASE_URL_BACK = SERVER_URL + "admin/Document/";

        /// <summary>
        /// The prayer-portal server that every address below starts with. The TORRERIA_SERVER
        /// environment variable points it at another server; it must end with a slash.
        /// </summary>
        public static string SERVER_URL => Environment.GetEnvironmentVariable("TORRERIA_SERVER") ?? "https://pt.prayerportal.example/";

        /// <summary>
        /// These paths have no leading slash, so they can follow TORRERIA_BASE_URL, which ends in a
        /// slash. For example, TORRERIA_BASE_URL + ENDPOINT_LOGIN gives SERVER_URL +
        /// api/User/login. Because they are const, these strings are copied into calling assemblies
        /// at compile time, so changing one means rebuilding those callers.
        /// </summary>
        public const string ENDPOINT_LOGIN = "User/login";
        public const string ENDPOINT_MOSQUE = "Mosque/Mosque";
        public const string ENDPOINT_NEAR_BY_MOSQUE = "Mosque/NearByMosque";
        public const string ENDPOINT_PRAYER = "Prayer/Prayer";
        public const string ENDPOINT_PRAYER_TYPE = "Prayer/PrayerType";
        public const string ENDPOINT_USER_PRAYER = "Prayer/UserAlarmDetail";
        public const string ENDPOINT_NOTIFICATIONS = "Notification/AllNotifications";
        public const string ENDPOINT_PRAYER_NEXT_DAYS = "Prayer/PrayerNextDays";
        public const string ENDPOINT_DELETE_USER_ALARM = "Prayer/DeleteUserAlarm";
        public const string ENDPOINT_UPDATE_USER_ALARM = "Prayer/UpdateUserAlarm";
        public const string ENDPOINT_CALENDAR_DETAIL = "AllData/AllDataAccDate";
        public const string ENDPOINT_CALENDAR_DETAIL_V2 = "AllData/AllDataAccDateV2";
        public const string ENDPOINT_LOCATION_DETECTION = "User/LatLong";
        public const string ENDPOINT_PRAYER_GRAPH = "Prayer/PrayerGraph";
        public const string ENDPOINT_SEND_QUESTION = "QuestionAnswer/SendQuestion";
        public const string ENDPOINT_ALL_QUESTION_ANSWERS = "QuestionAnswer/AllQuestionAnswer";
        public const string ENDPOINT_CONVERSATION_DETAIL = "QuestionAnswer/ConversationDetail";


        /// <summary>
        /// The string value, not the constant name, is the key that is sent or read. Capitalised
        /// forms such as Page are used exactly as written.
        /// </summary>
        public const string API_DEVICE_ID = "device_id";
        public const string API_DEVICE_TOKEN = "device_token";
        public const string API_DEVICE_TYPE = "device_type";
        public const string API_LATITUDE = "latitude";
        public const string API_LONGITUDE = "longitude";
        public const string API_G_DATE = "g_date";
        public const string API_LANGUAGE_ID = "language_id";
        public const string API_CITY_NAME = "city_name";
        public const string API_CITY_ID = "city_id";
        public const string API_CURRENT_TIME = "current_time";
        public const string API_TITLE = "title";
        public const string API_DESCRIPTION = "description";
        public const string API_TYPE = "type";
        public const string API_DATE = "date";
        public const string API_IMAGE_URL = "imageURL";
        public const string API_IS_SEEN = "isSeen";
        public const string API_ID = "id";
        public const string API_DEVICE_LANG = "language";
        public const string API_PAGE = "Page";
        public const string API_DATE_TYPE = "date_type";
        public const string API_USER_ID = "user_id";
        public const string API_GP_DATE = "gp_date";
        public const string API_HP_DATE = "hp_date";
        public const string API_PRAYER_TIME = "change_prayertime";
        public const string API_PRAYER_TYPE = "prayertype_text";
        public const string API_PRAYERTYPE_TEXT_ARABIC = "Prayertype_text_arabic";
        public const string API_ACTION_MODE = "action_mode";
        public const string API_PRAYER_TYPE_ID = "prayertype_id";
        public const string API_USER_ALARM_ID = "useralaram_id";
        public const string API_SOUND_ID = "sound_id";
        public const string API_NOTIFICATION_STATUS = "notification_status";
        public const string API_TIME_FORMAT = "time_format";
        public const string API_CITY = "CountryId";
        public const string API_SUBCITY = "CountryId";
        public const string API_CITYID = "CityId";

        // dynamic url
        public static string MOON_IMAGE_URL = SERVER_URL + "admin/Document/Moon/";
        /// <summary>
        /// Unlike the readonly fields above, these are plain static fields, so any code can
        /// reassign them at run time. They too capture SERVER_URL only once, at type
        /// initialization, and ignore later changes to the environment variable.
        /// </summary>
        public static string MOSQUE_IMAGE_URL = SERVER_URL + "admin/document/Mosque/";
        public static string TORRERIA_BASE_URL_PRAYERS = SERVER_URL + "Document/Prayers/";

        public const string API_NAME = "name";
        public const string API_EMAIL_ID = "email_id";
        public const string API_PHONE_NO = "phoneno";
        public const string API_CAUSE = "cause";
        public const string API_CAUSE_ARABIC = "cause_arabic";
        public const string API_DESCRIPTION_ARABIC = "description_arabic";
        public const string API_QUESTION_AND_ID = "QuestionAnsId";

        //Response Codes
        public const int CODE_SUCCESS = 200;
    }
}
