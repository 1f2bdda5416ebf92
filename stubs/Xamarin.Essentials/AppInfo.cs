// Stands in for Xamarin.Essentials.AppInfo: the installed app's name and version (the host may set them).
namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName { get; set; } = "torvano";

        public static string VersionString { get; set; } = "1.0";
    }
}
