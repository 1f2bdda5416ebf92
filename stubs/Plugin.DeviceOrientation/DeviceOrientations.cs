// Stands in for Plugin.DeviceOrientation.Abstractions.DeviceOrientations.
namespace Plugin.DeviceOrientation.Abstractions
{
    public enum DeviceOrientations
    {
        Undefined,
        Landscape,
        Portrait,
        LandscapeFlipped,
        PortraitFlipped
    }
}
