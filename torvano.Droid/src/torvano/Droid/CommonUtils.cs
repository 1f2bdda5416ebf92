/*
 * Static helpers for an Android app: checking the active network, mapping moon image file names to
 * drawable ids, reading the device id, converting and formatting dates, and switching the UI
 * language. Language state is shared through the preference store. changeLanguage saves the code
 * under PREF_LANGUAGE before changing the locale, and GetDeviceLanguage reads that saved code
 * first and otherwise uses the JVM default locale. convertDatetoString, convertStringToDate and
 * the output of convertHijriToGregorian all use the MM-dd-yyyy pattern, so each one's text can be
 * parsed back by convertStringToDate.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Preferences;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using Java.Lang;
using Java.Text;
using Android.Text.Format;
using Android.Content.Res;
using Android.Widget;
using AndroidX.AppCompat.App;
using Android.Locations;
using Java.Util.Concurrent;

namespace torvano.Droid
{
    public class CommonUtils
    {
        /// <summary>
        /// Only the type of the active network is checked. Wifi or Mobile gives true, while no
        /// active network or any other type gives false; the connected state is not read.
        /// </summary>
        public static bool isNetworkAvailable(Context mContext)
        {
            NetworkInfo activeNetworkInfo = ((ConnectivityManager)mContext.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;
            if (activeNetworkInfo != null)
            {
                if (activeNetworkInfo.Type == ConnectivityType.Wifi) {
                    return true;
                }
                if (activeNetworkInfo.Type == ConnectivityType.Mobile) {
                    return true;
                }
            }
            else
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Runs the same type check as isNetworkAvailable on the active network; no location
        /// provider or setting is read.
        /// </summary>
        public static bool isLocationAvailable(Context mContext)
        {
            NetworkInfo activeNetworkInfo = ((ConnectivityManager)mContext.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;
            if (activeNetworkInfo != null)
            {
                if (activeNetworkInfo.Type == ConnectivityType.Wifi) {
                    return true;
                }
                if (activeNetworkInfo.Type == ConnectivityType.Mobile) {
                    return true;
                }
            }
            else
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Maps an image file name to its drawable id by exact, case-sensitive match, e.g.
        /// "waningGibbous3.png" gives Resource.Drawable.waningGibbous3. Any name that matches no
        /// case, including null, "fullMoon.png" or a name without ".png", keeps the firstquarter
        /// default.
        /// </summary>
        public static int update_moon_image(string imageName)
        {
            int img = Resource.Drawable.firstquarter;
            switch (imageName)
            {
                case "waxingcrescent1.png":
                    img = Resource.Drawable.waxingcrescent1;
                    break;
                case "waxingcrescent2.png":
                    img = Resource.Drawable.waxingcrescent2;
                    break;
                case "waxingcrescent3.png":
                    img = Resource.Drawable.waxingcrescent3;
                    break;
                case "waxingcrescent4.png":
                    img = Resource.Drawable.waxingcrescent4;
                    break;
                case "waxingcrescent5.png":
                    img = Resource.Drawable.waxingcrescent5;
                    break;
                case "waxingcrescent6.png":
                    img = Resource.Drawable.waxingcrescent6;
                    break;
                case "firstquarter.png":
                    img = Resource.Drawable.firstquarter;
                    break;
                // Crescent names are all lower case but gibbous names use a capital G, so callers
                // must match each spelling exactly.
                case "waxingGibbous1.png":
                    img = Resource.Drawable.waxingGibbous1;
                    break;
                case "waxingGibbous2.png":
                    img = Resource.Drawable.waxingGibbous2;
                    break;
                case "waxingGibbous3.png":
                    img = Resource.Drawable.waxingGibbous3;
                    break;
                case "waxingGibbous4.png":
                    img = Resource.Drawable.waxingGibbous4;
                    break;
                case "waxingGibbous5.png":
                    img = Resource.Drawable.waxingGibbous5;
                    break;
                case "waxingGibbous6.png":
                    img = Resource.Drawable.waxingGibbous6;
                    break;
                case "fullmoon.png":
                    img = Resource.Drawable.fullmoon;
                    break;
                case "waningGibbous1.png":
                    img = Resource.Drawable.waningGibbous1;
                    break;
                case "waningGibbous2.png":
                    img = Resource.Drawable.waningGibbous2;
                    break;
                case "waningGibbous3.png":
                    img = Resource.Drawable.waningGibbous3;
                    break;
                case "waningGibbous4.png":
                    img = Resource.Drawable.waningGibbous4;
                    break;
                case "waningGibbous5.png":
                    img = Resource.Drawable.waningGibbous5;
                    break;
                case "waningGibbous6.png":
                    img = Resource.Drawable.waningGibbous6;
                    break;
                case "waningGibbous7.png":
                    img = Resource.Drawable.waningGibbous7;
                    break;
                case "lastquarter.png":
                    img = Resource.Drawable.lastquarter;
                    break;
                case "waningcrescent1.png":
                    img = Resource.Drawable.waningcrescent1;
                    break;
                case "waningcrescent2.png":
                    img = Resource.Drawable.waningcrescent2;
                    break;
                case "waningcrescent3.png":
                    img = Resource.Drawable.waningcrescent3;
                    break;
                case "waningcrescent4.png":
                    img = Resource.Drawable.waningcrescent4;
                    break;
                case "waningcrescent5.png":
                    img = Resource.Drawable.waningcrescent5;
                    break;
                case "newmoon.png":
                    img = Resource.Drawable.newmoon;
                    break;
            }
            return img;
        }

        /// <summary>
        /// Reads the ANDROID_ID value from secure settings through the context's content resolver.
        /// </summary>
        public static string GetDeviceID(Android.Content.Context mContext)
        {
            return Android.Provider.Settings.Secure.GetString(mContext.ContentResolver, Settings.Secure.AndroidId);
        }

        /// <summary>
        /// Returns the code saved by changeLanguage. The preference read gives "" for a missing
        /// key, so a missing or empty value falls back to the default locale's language, e.g. "en".
        /// </summary>
        public static string GetDeviceLanguage(Android.Content.Context mContext)
        {
            string language = UserPreferenceManager.GetSharedPreferanceData(mContext, Consts.SharedPrefs.PREF_LANGUAGE);
            if (!string.IsNullOrEmpty(language))
            {
                return language;
            }
            else
            {
                return Java.Util.Locale.Default.Language;
            }
        }

        public static string ConvertToDuration(string strDate)
        {
            // The input must match the pattern exactly, e.g. "2020-05-01T10:00:00.000Z". Otherwise
            // Parse throws, and nothing here catches it. The quoted Z is matched only as a letter, so
            // the time is read in UTC, which the Z stands for.
            Java.Util.Date fTime = new SimpleDateFormat("yyyy-MM-dd'T'HH:mm:ss.SSS'Z'") { TimeZone = Java.Util.TimeZone.GetTimeZone("UTC") }.Parse(strDate);
            // Milliseconds from the parsed time to now. A future timestamp gives a negative value,
            // which reaches the last branch as e.g. "-30s ago".
            long newDateMills = new Java.Util.Date(JavaSystem.CurrentTimeMillis()).Time - fTime.Time;
            long diff = TimeUnit.Milliseconds.ToSeconds(newDateMills);

            // No time zone is set on this formatter, so the absolute form uses the device's zone
            // and locale: "2020-05-01T10:00:00.000Z" shows as "May 01 at 02:00 PM" in a UTC+4
            // zone.
            string fNewdate = new SimpleDateFormat("MMM dd 'at' hh:mm a").Format(fTime);
            // The bounds are strict: exactly 86,400 s gives "24h ago", exactly 3,600 s gives "60m
            // ago", and exactly 60 s gives "60s ago".
            if (diff > 86400)

            {
                return fNewdate;
            }
            else if (diff > 3600)

            {
                // Integer division gives whole hours: 7,250 s gives 7250 / 3600 = 2, so "2h ago".
                return (diff / 3600) + "h ago";
            }
            else if (diff > 60)
            {
                return (diff / 60) + "m ago";
            }
            else
            {
                return diff + "s ago";
            }
        }

        public static string convertHijriToGregorian(string hijriDate)
        {
            // Accepts eighteen layouts: slash, dash or space separators, year-first or day-first,
            // and one- or two-digit month and day. Each pattern must match exactly, so "1445/9/1"
            // matches yyyy/M/d, while a two-digit year matches none.
            string[] dateFormats = { "yyyy/MM/dd", "yyyy/M/d", "dd/MM/yyyy", "d/M/yyyy", "dd/M/yyyy", "d/MM/yyyy", "yyyy-MM-dd", "yyyy-M-d", "dd-MM-yyyy", "d-M-yyyy", "dd-M-yyyy", "d-MM-yyyy", "yyyy MM dd", "yyyy M d", "dd MM yyyy", "d M yyyy", "dd M yyyy", "d MM yyyy" };
            // Parsing with the ar-SA format info reads the numbers in that culture's calendar.
            // Formatting with en-US then writes the same instant in the Gregorian calendar.
            System.Globalization.CultureInfo arabic = new System.Globalization.CultureInfo("ar-SA");
            System.Globalization.CultureInfo English = new System.Globalization.CultureInfo("en-US");
            try
            {
                DateTime date = DateTime.ParseExact(hijriDate, dateFormats, arabic.DateTimeFormat, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
                Android.Util.Log.Error("===>", date.ToString("MM-dd-yyyy", English.DateTimeFormat));
                return date.ToString("MM-dd-yyyy", English.DateTimeFormat);
            }
            catch (System.Exception exception)
            {
                // Every failure ends here, including null or empty input, so callers must treat ""
                // as "not converted".
                return "";
            }
        }

        /// <summary>
        /// The fixed English locale keeps the output independent of the device language, e.g. 1 May
        /// 2020 gives "05-01-2020".
        /// </summary>
        public static string convertDatetoString(Java.Util.Date day)
        {
            return new SimpleDateFormat("MM-dd-yyyy", Java.Util.Locale.English).Format(day);
        }

        /// <summary>
        /// Gives the abbreviated weekday name, e.g. "Mon" for an English locale.
        /// </summary>
        public static string getDay(Java.Util.Date date)
        {
            return Android.Text.Format.DateFormat.Format("EEE", date);
        }

        public static string getDayNumber(Java.Util.Date date)
        {
            // Android's DateFormat leaves "u" as a letter; SimpleDateFormat gives Monday 1 to Sunday 7.
            return new SimpleDateFormat("u", Java.Util.Locale.English).Format(date);
        }

        /// <summary>
        /// Reverses convertDatetoString by parsing MM-dd-yyyy. It returns null when parsing fails,
        /// so callers must check for null. The formatter is lenient by default, so "13-01-2020"
        /// rolls over to January 2021 and does not fail.
        /// </summary>
        public static Java.Util.Date convertStringToDate(string strdate)
        {
            SimpleDateFormat dateFormatter = new SimpleDateFormat("MM-dd-yyyy");
            Java.Util.Date convertedDate = null;
            try
            {
                convertedDate = dateFormatter.Parse(strdate);
            }
            catch (Java.Text.ParseException e)
            {
                e.PrintStackTrace();
            }
            return convertedDate;
        }

        /// <summary>
        /// The language is saved first, so GetDeviceLanguage returns it even if the locale update
        /// below throws. Every exception is caught and ignored.
        /// </summary>
        public static void changeLanguage(Android.Content.Context context, string language, bool isGoHome)
        {
            try
            {

                UserPreferenceManager.SetSharedPreferanceData(context, Consts.SharedPrefs.PREF_LANGUAGE, language);

                var locale = new Java.Util.Locale(language);
                // This changes the default locale for the whole process, so later default-locale
                // formatting such as getDay and the absolute form of ConvertToDuration follows the
                // new language.
                Java.Util.Locale.Default = locale;
                // The new Configuration holds only the locale set below when it is passed to
                // UpdateConfiguration, which updates this context's Resources.
                var config = new Android.Content.Res.Configuration();


                config.Locale = locale;
                context.Resources.UpdateConfiguration(config, context.Resources.DisplayMetrics);
            }
            catch (System.Exception ex)
            {

            }

        }

        #region onCallStateChanged
        public void onCallStateChanged(string state, string incomingNumber)
        {
            if (state == TelephonyManager.ExtraStateRinging)
                return;
            if (state == TelephonyManager.ExtraStateOffhook)
                return;
            if (state == TelephonyManager.ExtraStateIdle)
                return;
        }
        #endregion onCallStateChanged

    }
}
