using System;
using System.Globalization;
using Newtonsoft.Json;

namespace FormsEssentials
{
    /// <summary>Small conversions the app repeats everywhere.</summary>
    public static class Extensions
    {
        /// <summary>
        /// Every catch block ends here, so it must never throw. Without withStackTrace only the
        /// message is written, for places that fail often and harmlessly.
        /// </summary>
        public static void LogException(this Exception ex, bool withStackTrace = true)
        {
            try
            {
                Console.Error.WriteLine(withStackTrace ? ex.ToString() : ex.GetType().Name + ": " + ex.Message);
            }
            catch
            {
            }
        }

        /// <summary>JSON, so objects can be kept in the string preferences.</summary>
        public static string Serialize(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>Reads what Serialize wrote; unless throwOnError, bad text gives the default value.</summary>
        public static T Deserialize<T>(this string json, bool throwOnError)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception) when (!throwOnError)
            {
                return default(T);
            }
        }

        public static int ToInt(this double value)
        {
            return Convert.ToInt32(value);
        }

        /// <summary>Invariant, as the server writes numbers; text that is no number gives 0.</summary>
        public static int ToInt(this string value)
        {
            int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result);
            return result;
        }

        /// <summary>Invariant, so coordinates read the same under the Arabic culture; text that is no number gives 0.</summary>
        public static double ToDouble(this string value)
        {
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double result);
            return result;
        }
    }
}
