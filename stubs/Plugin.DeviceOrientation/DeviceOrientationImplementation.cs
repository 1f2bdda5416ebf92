// Stands in for the plug-in's device side: the phone starts in portrait and the host turns it with Turn.
using System;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Essentials;

namespace Plugin.DeviceOrientation
{
    public class DeviceOrientationImplementation : IDeviceOrientation
    {
        public DeviceOrientations CurrentOrientation { get; private set; } = DeviceOrientations.Portrait;

        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        /// <summary>
        /// Called by the host (on the main thread): the phone turns. The screen (Essentials' DeviceDisplay)
        /// turns with it, then OrientationChanged is raised if the orientation changed.
        /// </summary>
        public void Turn(DeviceOrientations orientation)
        {
            if (orientation == CurrentOrientation)
                return;
            CurrentOrientation = orientation;
            DeviceDisplay.Turn(orientation == DeviceOrientations.Landscape || orientation == DeviceOrientations.LandscapeFlipped);
            OrientationChanged?.Invoke(this, new OrientationChangedEventArgs { Orientation = orientation });
        }
    }
}
