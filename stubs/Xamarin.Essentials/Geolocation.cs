// Stands in for Xamarin.Essentials.Geolocation: the device's position is the one the host last set.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        /// <summary>Set by the host (the device) when it has a GPS fix; null until then.</summary>
        public static Location Current { get; set; }

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Current);
    }
}
