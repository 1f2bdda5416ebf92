// Stands in for Xamarin.Forms.Maps.MapSpan: the region a map shows.
using System;

namespace Xamarin.Forms.Maps
{
    public sealed class MapSpan
    {
        const double EarthRadiusKm = 6371d;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        /// <summary>The square region around center whose sides are twice the radius.</summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double latitudeDegrees = 2d * radius.Kilometers / EarthRadiusKm * 180d / Math.PI;
            double cos = Math.Max(Math.Cos(center.Latitude * Math.PI / 180d), 1e-9);
            return new MapSpan(center, latitudeDegrees, Math.Min(latitudeDegrees / cos, 360d));
        }
    }
}
