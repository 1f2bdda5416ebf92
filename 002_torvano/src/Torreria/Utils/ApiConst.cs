namespace Torreria.Utils
{
    /// <summary>
    /// Names shared by all requests; every endpoint path is relative and is meant to be appended to
    /// TORRERIA_BASE_URL.
    /// </summary>
    public static class ApiConst
    {
        /// <summary>
        /// Ends with a slash because the endpoint paths have none at the start, so "User/login"
        /// joins into ".../api/User/login".
        /// </summary>
        public const string TORRERIA_BASE_URL = "http://172.16.130.72/api/";
        public const string TORRERIA_BASE_URL_BACK = "http://172.16.130.72/admin/Document/";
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
        /// These image and document roots are static fields rather than const, so they can be
        /// reassigned at run time. The const values are copied into calling assemblies at compile
        /// time, so changing a const needs those callers rebuilt.
        /// </summary>
        public static string MOON_IMAGE_URL = "http://172.16.130.72/admin/Document/Moon/";
        public static string MOSQUE_IMAGE_URL = "http://172.16.130.72/admin/document/Mosque/";
        public static string TORRERIA_BASE_URL_PRAYERS= "http://172.16.130.72/Document/Prayers/";

        /// <summary>
        /// Request field names must match the server's keys character for character, including
        /// case: "Page", "imageURL" and "isSeen" differ in style from the rest.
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
        /// <summary>
        /// API_CITY and API_SUBCITY both send the same key; check the server contract before
        /// changing either.
        /// </summary>
        public const string API_CITY = "CountryId";
        public const string API_SUBCITY = "CountryId";
        public const string API_CITYID = "CityId";
        public const string API_NAME = "name";
        public const string API_EMAIL_ID = "email_id";
        public const string API_PHONE_NO = "phoneno";
        public const string API_CAUSE = "cause";
        public const string API_CAUSE_ARABIC = "cause_arabic";
        public const string API_DESCRIPTION_ARABIC = "description_arabic";
        public const string API_QUESTION_AND_ID = "QuestionAnsId";
        /// <summary>
        /// Compared with the HTTP status of a response; 200 means the call succeeded.
        /// </summary>
        public const int CODE_SUCCESS = 200;
    }
}
