// Stands in for Xamarin.Essentials.VersionTracking: the versions launched, kept in Preferences.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        const string VersionsKey = "VersionTracking.Versions";
        static bool firstLaunchEver;
        static bool firstLaunchForCurrentVersion;

        /// <summary>Called once at start: notes whether this version (or any) ran before.</summary>
        public static void Track()
        {
            var versions = VersionHistory.ToList();
            firstLaunchEver = versions.Count == 0;
            firstLaunchForCurrentVersion = !versions.Contains(CurrentVersion);
            if (firstLaunchForCurrentVersion)
            {
                versions.Add(CurrentVersion);
                Preferences.Set(VersionsKey, string.Join("|", versions));
            }
        }

        public static bool IsFirstLaunchEver => firstLaunchEver;

        public static bool IsFirstLaunchForCurrentVersion => firstLaunchForCurrentVersion;

        public static string CurrentVersion => AppInfo.VersionString;

        public static string CurrentBuild => AppInfo.BuildString;

        public static IEnumerable<string> VersionHistory =>
            (Preferences.Get(VersionsKey, string.Empty)).Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);

        public static string FirstInstalledVersion => VersionHistory.FirstOrDefault();

        public static string PreviousVersion
        {
            get
            {
                var versions = VersionHistory.ToList();
                int i = versions.IndexOf(CurrentVersion);
                return i > 0 ? versions[i - 1] : null;
            }
        }
    }
}
