using Xamarin.Essentials;

namespace torvano.Helpers
{
    /// <summary>
    /// Screen measures in the units Forms lays out in, read on each call so that a rotation is
    /// taken into account.
    /// </summary>
    public static class ScreenSize
    {
        public static double ScreenHeight
        {
            get { return DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density; }
        }
    }
}
