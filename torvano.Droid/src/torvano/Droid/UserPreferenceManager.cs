/*
 * Thin wrappers over Android SharedPreferences opened in private mode. Overloads that take
 * PrefName work on that named file; the others use the file named by
 * Consts.SharedPrefs.PREFERENCE_NAME, so the same key in two files holds two separate values.
 * Writes go through Apply, which updates the in-memory copy at once and saves to disk in the
 * background, and exceptions while editing are ignored. Reads return "" or false for an absent
 * key.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Util;
using Java.Util;

namespace torvano.Droid
{
    public class UserPreferenceManager
    {
        public UserPreferenceManager()
        {

        }

        /// <summary>
        /// A later read in the same process sees the value at once. GetSharedPreferences runs
        /// before the try, so an exception from it reaches the caller.
        /// </summary>
        public static void SetSharedPreferanceData(Context context, string PrefName, string key, string value)
        {
            ISharedPreferences pref = context.GetSharedPreferences(PrefName, FileCreationMode.Private);
            try
            {
                ISharedPreferencesEditor editor = pref.Edit();
                editor.PutString(key, value);
                editor.Apply();
            }
            catch (Exception e)
            {

            }
        }

        public static void SetSharedPreferanceData(Context context, string PrefName, string key, bool value)
        {
            ISharedPreferences pref = context.GetSharedPreferences(PrefName, FileCreationMode.Private);
            try
            {
                ISharedPreferencesEditor editor = pref.Edit();
                editor.PutBoolean(key, value);
                editor.Apply();
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// An absent key and a stored empty string both return "", so callers cannot tell them
        /// apart.
        /// </summary>
        public static string GetSharedPreferanceData(Context context, string PrefName, string key)
        {
            return context.GetSharedPreferences(PrefName, FileCreationMode.Private).GetString(key, "");
        }

        /// <summary>
        /// Reads only the default file, so a flag written to another file through a PrefName
        /// overload is not seen.
        /// </summary>
        public static bool GetBooleanSharedPref(Context context, string key)
        {
            return context.GetSharedPreferences(Consts.SharedPrefs.PREFERENCE_NAME, FileCreationMode.Private).GetBoolean(key, false);
        }

        /// <summary>
        /// Removes every key in the named file. The default file is left alone unless PrefName
        /// equals PREFERENCE_NAME.
        /// </summary>
        public static void ClearPref(Context context, string PrefName)
        {
            ISharedPreferences pref = context.GetSharedPreferences(PrefName, FileCreationMode.Private);
            try
            {
                ISharedPreferencesEditor editor = pref.Edit();
                editor.Clear();
                editor.Apply();
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Removes one key from the default file only.
        /// </summary>
        public static void ClearPrefKey(Context context, string PrefKey)
        {
            ISharedPreferences pref = context.GetSharedPreferences(Consts.SharedPrefs.PREFERENCE_NAME, FileCreationMode.Private);
            try
            {
                ISharedPreferencesEditor editor = pref.Edit();
                editor.Remove(PrefKey);
                editor.Apply();
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Wipes the default file, including the saved language, after which GetDeviceLanguage uses
        /// the locale default.
        /// </summary>
        public static void ClearPref(Context context)
        {
            ISharedPreferences pref = context.GetSharedPreferences(Consts.SharedPrefs.PREFERENCE_NAME, FileCreationMode.Private);
            try
            {
                ISharedPreferencesEditor editor = pref.Edit();
                editor.Clear();
                editor.Apply();
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Here the file is opened inside the try, so a failure to open it is also ignored.
        /// </summary>
        public static void SetSharedPreferanceData(Android.Content.Context context, string key, string value)
        {
            try
            {
                ISharedPreferencesEditor editor = context.GetSharedPreferences(Consts.SharedPrefs.PREFERENCE_NAME, FileCreationMode.Private).Edit();
                editor.PutString(key, value);
                editor.Apply();
            }
            catch (Exception e)
            {

            }
        }

        public static void SetSharedPreferanceData(Android.Content.Context context, string key, bool value)
        {
            try
            {
                ISharedPreferencesEditor editor = context.GetSharedPreferences(Consts.SharedPrefs.PREFERENCE_NAME, FileCreationMode.Private).Edit();
                editor.PutBoolean(key, value);
                editor.Apply();
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// A key stored as a boolean makes this read throw ClassCastException instead of returning
        /// "".
        /// </summary>
        public static string GetSharedPreferanceData(Android.Content.Context context, string key)
        {
            return context.GetSharedPreferences(Consts.SharedPrefs.PREFERENCE_NAME, FileCreationMode.Private).GetString(key, "");
        }
    }
}
