// Stands in for Xamarin.Forms.Maps.PinType.
namespace Xamarin.Forms.Maps
{
    public enum PinType
    {
        Generic,
        Place,
        SavedPin,
        SearchResult
    }
}
