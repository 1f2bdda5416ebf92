// Stands in for Xamarin.Essentials.Geolocation: the device's position is the one the host last set.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        /// <summary>Set by the host (the device) when it has a GPS fix; null until then.</summary>
        public static Location Current { get; set; }

        public static Task<Location> GetLastKnownLocationAsync() => Read();

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Read();

        /// <summary>As on the device, a denied location permission throws instead of answering.</summary>
        static Task<Location> Read()
        {
            if (Permissions.IsDenied("Location"))
                throw new PermissionException("Location permission was denied.");
            return Task.FromResult(Current);
        }
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }

        public TimeSpan Timeout { get; set; }
    }

    public enum GeolocationAccuracy
    {
        Default,
        Lowest,
        Low,
        Medium,
        High,
        Best
    }
}
