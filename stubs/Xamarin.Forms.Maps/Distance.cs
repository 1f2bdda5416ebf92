// Stands in for Xamarin.Forms.Maps.Distance: a length on the map.
namespace Xamarin.Forms.Maps
{
    public struct Distance
    {
        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public double Kilometers => Meters / 1000d;

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000d);
    }
}
