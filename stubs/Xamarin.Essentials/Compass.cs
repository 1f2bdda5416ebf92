// Stands in for Xamarin.Essentials.Compass: the host reports headings with Report while it runs.
using System;

namespace Xamarin.Essentials
{
    public static class Compass
    {
        public static event EventHandler<CompassChangedEventArgs> ReadingChanged;

        static bool isMonitoring;

        /// <summary>Set by the host: false for a device without a compass sensor.</summary>
        public static bool HasSensor { get; set; } = true;

        /// <summary>As on the device, starting a running compass, or one the device lacks, throws.</summary>
        public static void Start(SensorSpeed sensorSpeed)
        {
            if (!HasSensor)
                throw new FeatureNotSupportedException("Compass is not supported on this device.");
            if (isMonitoring)
                throw new InvalidOperationException("Compass has already been started.");
            isMonitoring = true;
        }

        public static void Stop() => isMonitoring = false;

        /// <summary>Called by the host: a new reading; raised only while the compass runs.</summary>
        public static void Report(double headingMagneticNorth)
        {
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
