// Stands in for Plugin.DeviceOrientation.Abstractions.DeviceOrientations.
namespace Plugin.DeviceOrientation.Abstractions
{
    public enum DeviceOrientations
    {
        Undefined,
        Landscape,
        Portrait,
        LandscapeFlipped,
        PortraitFlipped,
        /// <summary>The app's callers also name the other landscape this way: the same turn as LandscapeFlipped.</summary>
        LandscapeRight = LandscapeFlipped
    }
}
