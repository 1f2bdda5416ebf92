// Stands in for Xamarin.Essentials.DeviceDisplay: a 1080x1920 phone screen at density 3; turning the phone swaps the sides.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo { get; private set; } = new DisplayInfo(1080, 1920, 3);

        /// <summary>Called by the Plugin.DeviceOrientation stand-in when the phone turns: the long side is the height in portrait.</summary>
        public static void Turn(bool landscape)
        {
            double a = Math.Min(MainDisplayInfo.Width, MainDisplayInfo.Height), b = Math.Max(MainDisplayInfo.Width, MainDisplayInfo.Height);
            MainDisplayInfo = new DisplayInfo(landscape ? b : a, landscape ? a : b, MainDisplayInfo.Density);
        }
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }
    }
}
