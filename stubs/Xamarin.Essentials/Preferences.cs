// Stands in for Xamarin.Essentials.Preferences: kept in preferences.txt under FileSystem.AppDataDirectory.
using System;
using System.Globalization;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Unlike the library, which keeps each type natively in the platform store, every value here
    /// is text, so each Get parses it and falls back to the default.
    /// </summary>
    public static class Preferences
    {
        static readonly KeyValueFile store = new KeyValueFile("preferences.txt");

        public static void Clear() => store.Clear();

        public static string Get(string key, string defaultValue) => store.Contains(key) ? store.Get(key) : defaultValue;

        public static bool Get(string key, bool defaultValue) => bool.TryParse(store.Get(key), out var v) ? v : defaultValue;

        public static int Get(string key, int defaultValue) => int.TryParse(store.Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

        /// <summary>Kept as DateTime.ToBinary, as the real store does, so the kind survives.</summary>
        public static DateTime Get(string key, DateTime defaultValue) => long.TryParse(store.Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? DateTime.FromBinary(v) : defaultValue;

        public static void Set(string key, string value) => store.Set(key, value);

        public static void Set(string key, bool value) => store.Set(key, value.ToString());

        public static void Set(string key, int value) => store.Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, DateTime value) => store.Set(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
    }
}
