// Stands in for Xamarin.Forms.Maps.Position: a latitude and longitude in degrees.
namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = System.Math.Min(System.Math.Max(latitude, -90d), 90d);
            Longitude = System.Math.Min(System.Math.Max(longitude, -180d), 180d);
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override string ToString() => $"{Latitude}, {Longitude}";
    }
}
