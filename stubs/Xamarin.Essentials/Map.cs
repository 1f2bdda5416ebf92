// Stands in for Xamarin.Essentials.Map: the place opened in the maps app is recorded in OutsideApp ("map: <lat>,<lng> <name>").
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options = null) => OpenAsync(location.Latitude, location.Longitude, options);

        public static Task OpenAsync(double latitude, double longitude, MapLaunchOptions options = null)
        {
            OutsideApp.Record("map", string.Format(CultureInfo.InvariantCulture, "{0},{1} {2}", latitude, longitude, options?.Name).Trim());
            return Task.CompletedTask;
        }
    }

    public class MapLaunchOptions
    {
        public string Name { get; set; }

        public NavigationMode NavigationMode { get; set; }
    }

    public enum NavigationMode
    {
        None,
        Default,
        Bicycling,
        Driving,
        Transit,
        Walking
    }
}
