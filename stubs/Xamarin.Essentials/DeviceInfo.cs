// Stands in for Xamarin.Essentials.DeviceInfo: an Android phone.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Model { get; set; } = "Stand-in phone";

        public static string Manufacturer { get; set; } = "Stand-in";

        public static string Name { get; set; } = "Stand-in phone";

        public static string VersionString { get; set; } = "11";

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        public static DeviceType DeviceType => DeviceType.Physical;
    }

    public struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.name == right.name;

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => left.name != right.name;

        public override bool Equals(object obj) => obj is DevicePlatform p && p.name == name;

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public override string ToString() => name ?? string.Empty;
    }

    public struct DeviceIdiom
    {
        readonly string name;

        DeviceIdiom(string name)
        {
            this.name = name;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");

        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.name == right.name;

        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => left.name != right.name;

        public override bool Equals(object obj) => obj is DeviceIdiom p && p.name == name;

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public override string ToString() => name ?? string.Empty;
    }

    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }
}
