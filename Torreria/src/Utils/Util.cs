/*
 * Small static helpers: a random 16-character token, the local time as text, and URL encoding.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using static Xamarin.Essentials.Permissions;
using Xamarin.Essentials;

namespace Torreria.Utils
{
    public class Util
    {
        /// <summary>
        /// Shared by all callers; nextIndex locks it around each draw.
        /// </summary>
        private static RandomNumberGenerator random = RandomNumberGenerator.Create();

        public Util()
        {
        }

        public static string getRandomString()
        {

            // Sixteen copies of a 73-character alphabet each yield one character, picked by
            // nextIndex.
            return new string(Enumerable.Repeat("$%#@!*abcdefghijklmnopqrstuvwxyz1234567890?;:ABCDEFGHIJKLMNOPQRSTUVWXYZ^&",16).Select(s => s[nextIndex(s.Length)]).ToArray());         

        }

        private static int nextIndex(int max)
        {
            byte[] buffer = new byte[4];
            // Rejection sampling: with max 73, uint.MaxValue % 73 is 31, so values from 4294967264
            // upward are redrawn. That leaves an exact multiple of 73 and gives every index equal
            // odds.
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)max);
            uint value;
            do
            {
                lock (random)
                {
                    random.GetBytes(buffer);
                }
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(value % (uint)max);
        }

        public static string currentTimestamp()
        {
            DateTime date_today = DateTime.Now.ToLocalTime();
            // Day first, 24-hour clock and fixed separators, whatever the device culture.
            return date_today.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static string encode(string text)
        {
            return WebUtility.UrlEncode(text);
        }

    }

}
