/*
 * Gives app-wide access to several values. The current language is read through Settings with
 * English as a fallback. A group of localized texts is read from LocalizationResources on each
 * access, and one shared DialogSettings instance is held. ServiceUrl holds constant store and
 * service addresses for callers to use.
 */
using torvano.AppResources;
using torvano.Models;

namespace torvano.Helpers
{
    public static class GlobalSettings
    {
        public static AppLanguage Language
        {
            get
            {
                // Settings.SelectedLanguage already falls back to the English entry of
                // App.Languages(). This extra check covers the case where that getter still
                // returns null, so Language itself never yields a null model.
                return Settings.SelectedLanguage != null ? Settings.SelectedLanguage.Language : AppLanguage.English;
            }
        }

        public static string HearAdhan
        {
            get
            {
                // Each text property reads LocalizationResources every time it is accessed.
                // Nothing is cached in GlobalSettings.
                return LocalizationResources.hearAdhan;
            }
        }

        public static string ItsTimeForPrayer
        {
            get
            {
                return LocalizationResources.itsTimeForPrayer;
            }
        }
        public static string ItsTimeFor
        {
            get
            {
                return LocalizationResources.itsTimeFor;
            }
        }

        public static string HearIqamahAdhan
        {
            get
            {
                return LocalizationResources.hearIqamah;
            }
        }

        public static string ItsTimeForIqamahPrayer
        {
            get
            {
                return LocalizationResources.itsTimeForIqamahPrayer;
            }
        }

        public static string AlJumuah
        {
            get
            {
                return LocalizationResources.AlJumuah;
            }
        }

        public static string AlJumuahTime
        {
            get
            {
                return LocalizationResources.AlJumuahTime;
            }
        }

        public static string AlJumuahPrayer
        {
            get
            {
                return LocalizationResources.AlJumuahPrayer;
            }
        }

        /// <summary>
        /// One mutable instance is shared by all callers and created when the class is first used.
        /// As a public static field, any code can replace it for everyone.
        /// </summary>
        public static DialogSettings DialogSettings = new DialogSettings();
    }


    /// <summary>
    /// These are const fields, so their values are compiled into each calling assembly. Changing
    /// one needs those assemblies to be rebuilt.
    /// </summary>
    public class ServiceUrl
    {
        public const string AndroidAppUrl = "https://play.google.com/store/apps/details?id=com.example.prayertimes";

        public const string iPhoneAppUrl = "https://apps.apple.com/in/app/prayer-times/id1000000000";

        public const string AndroidRatingUrl = "https://play.google.com/store/apps/details?id=com.example.prayertimes&hl=en";

        public const string iPhoneRatingUrl = "itms-apps://itunes.apple.com/app/appName/id1000000000?mt=8&action=write-review";

        public const string xApiKey = "";

        public const string Host = "";

        public const string HostUrl = "https://";
        public const string ApiUrl = "https://";
        public const string FileBaseUrl = "";
    }
}
