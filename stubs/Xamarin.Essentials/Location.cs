// Stands in for Xamarin.Essentials.Location: a position as the device reports it, and great-circle distances.
using System;

namespace Xamarin.Essentials
{
    public class Location
    {
        const double EarthRadiusKm = 6371d;
        const double KmPerMile = 1.609344d;

        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public static double CalculateDistance(Location locationStart, Location locationEnd, DistanceUnits units) =>
            CalculateDistance(locationStart.Latitude, locationStart.Longitude, locationEnd.Latitude, locationEnd.Longitude, units);

        /// <summary>Haversine distance on a sphere of the earth's mean radius.</summary>
        public static double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units)
        {
            double rad = Math.PI / 180d;
            double dLat = (latitudeEnd - latitudeStart) * rad;
            double dLon = (longitudeEnd - longitudeStart) * rad;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(latitudeStart * rad) * Math.Cos(latitudeEnd * rad) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            double km = 2 * EarthRadiusKm * Math.Asin(Math.Min(1d, Math.Sqrt(a)));
            return units == DistanceUnits.Miles ? km / KmPerMile : km;
        }

        public override string ToString() => $"Latitude: {Latitude}, Longitude: {Longitude}";
    }

    public enum DistanceUnits
    {
        Kilometers,
        Miles
    }
}
