// Stands in for Xamarin.Essentials.Permissions: the device grants every permission unless the host denies it.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static partial class Permissions
    {
        static readonly HashSet<string> denied = new HashSet<string>();

        /// <summary>
        /// Called by the host: the device refuses (or grants again) a permission by name ("Camera",
        /// "Location"). The Plugin.Permissions stand-in and Geolocation read the same names.
        /// </summary>
        public static void SetDenied(string name, bool isDenied)
        {
            lock (denied)
            {
                if (isDenied)
                    denied.Add(name);
                else
                    denied.Remove(name);
            }
        }

        public static bool IsDenied(string name)
        {
            lock (denied)
                return denied.Contains(name);
        }
    }
}
