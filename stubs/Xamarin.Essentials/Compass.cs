// Stands in for Xamarin.Essentials.Compass: the host reports headings with Report; the last one comes again when it starts.
using System;

namespace Xamarin.Essentials
{
    public static class Compass
    {
        public static event EventHandler<CompassChangedEventArgs> ReadingChanged;

        static bool isMonitoring;
        static double? lastHeading;

        /// <summary>Set by the host: false for a device without a compass sensor.</summary>
        public static bool HasSensor { get; set; } = true;

        /// <summary>As on the device, starting a running compass, or one the device lacks, throws; a started one reports the last heading on the main thread.</summary>
        public static void Start(SensorSpeed sensorSpeed)
        {
            if (!HasSensor)
                throw new FeatureNotSupportedException("Compass is not supported on this device.");
            if (isMonitoring)
                throw new InvalidOperationException("Compass has already been started.");
            isMonitoring = true;
            if (lastHeading != null)
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => Report(lastHeading.Value));
        }

        public static void Stop() => isMonitoring = false;

        /// <summary>Called by the host: a new reading, kept as the last; raised only while the compass runs.</summary>
        public static void Report(double headingMagneticNorth)
        {
            lastHeading = headingMagneticNorth;
            if (isMonitoring)
                ReadingChanged?.Invoke(null, new CompassChangedEventArgs(new CompassData(headingMagneticNorth)));
        }
    }

    public struct CompassData
    {
        public CompassData(double headingMagneticNorth)
        {
            HeadingMagneticNorth = headingMagneticNorth;
        }

        public double HeadingMagneticNorth { get; }
    }

    public class CompassChangedEventArgs : EventArgs
    {
        public CompassChangedEventArgs(CompassData reading)
        {
            Reading = reading;
        }

        public CompassData Reading { get; }
    }

    public enum SensorSpeed
    {
        Default,
        UI,
        Game,
        Fastest
    }
}
