// Stands in for Xamarin.Forms.Platform.Android.ColorExtensions: a Forms colour as an Android colour.
namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            self.IsDefault ? global::Android.Graphics.Color.Black
                : new global::Android.Graphics.Color((byte)(self.R * 255), (byte)(self.G * 255), (byte)(self.B * 255), (byte)(self.A * 255));
    }
}
