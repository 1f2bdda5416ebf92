// Stands in for Xamarin.Essentials.AppInfo: the installed app's package name, from its manifest (Properties/AndroidManifest.xml beside the app), and version (the host may set it).
using System;
using System.IO;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName => (string)XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml")).Root.Attribute("package");

        public static string VersionString { get; set; } = "1.0";
    }
}
