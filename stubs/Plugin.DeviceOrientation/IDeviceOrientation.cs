// Stands in for Plugin.DeviceOrientation.Abstractions.IDeviceOrientation.
using System;

namespace Plugin.DeviceOrientation.Abstractions
{
    /// <summary>
    /// Lacks the plug-in's LockOrientation and UnlockOrientation.
    /// </summary>
    public interface IDeviceOrientation
    {
        DeviceOrientations CurrentOrientation { get; }

        event EventHandler<OrientationChangedEventArgs> OrientationChanged;
    }
}
