// Stands in for Xamarin.Essentials.DeviceDisplay: a 1080x1920 phone screen at density 3; turning the phone swaps the sides.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        static DisplayInfo mainDisplayInfo = new DisplayInfo(1080, 1920, 3, DisplayOrientation.Portrait, DisplayRotation.Rotation0);

        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;

        public static bool KeepScreenOn { get; set; }

        /// <summary>Set by the host (the Plugin.DeviceOrientation stand-in sets it when the phone turns).</summary>
        public static DisplayInfo MainDisplayInfo
        {
            get => mainDisplayInfo;
            set
            {
                mainDisplayInfo = value;
                MainDisplayInfoChanged?.Invoke(null, new DisplayInfoChangedEventArgs(value));
            }
        }

        /// <summary>The same screen in the given orientation: the long side is the height in portrait.</summary>
        public static void Turn(DisplayOrientation orientation, DisplayRotation rotation)
        {
            double a = Math.Min(mainDisplayInfo.Width, mainDisplayInfo.Height), b = Math.Max(mainDisplayInfo.Width, mainDisplayInfo.Height);
            bool portrait = orientation != DisplayOrientation.Landscape;
            MainDisplayInfo = new DisplayInfo(portrait ? a : b, portrait ? b : a, mainDisplayInfo.Density, orientation, rotation);
        }
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
            Rotation = rotation;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }

        public DisplayOrientation Orientation { get; }

        public DisplayRotation Rotation { get; }
    }

    public class DisplayInfoChangedEventArgs : EventArgs
    {
        public DisplayInfoChangedEventArgs(DisplayInfo displayInfo)
        {
            DisplayInfo = displayInfo;
        }

        public DisplayInfo DisplayInfo { get; }
    }

    public enum DisplayOrientation
    {
        Unknown,
        Portrait,
        Landscape
    }

    public enum DisplayRotation
    {
        Unknown,
        Rotation0,
        Rotation90,
        Rotation180,
        Rotation270
    }
}
