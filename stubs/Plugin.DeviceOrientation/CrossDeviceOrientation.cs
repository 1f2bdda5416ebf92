// Stands in for Plugin.DeviceOrientation.CrossDeviceOrientation.
namespace Plugin.DeviceOrientation
{
    public static class CrossDeviceOrientation
    {
        /// <summary>Typed as the stand-in, so the host reaches Turn directly.</summary>
        public static DeviceOrientationImplementation Current { get; } = new DeviceOrientationImplementation();
    }
}
