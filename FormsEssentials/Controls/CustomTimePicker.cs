/*
 * Adds a bindable PlaceholderColor to TimePicker, starting at Color.Default. This class only
 * stores it and applies it nowhere itself.
 */
using Xamarin.Forms;

namespace FormsEssentials.Controls
{
    public class CustomTimePicker : TimePicker
    {
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(CustomTimePicker), Color.Default);

        public Color PlaceholderColor
        {
            get { return (Color)GetValue(PlaceholderColorProperty); }
            set { SetValue(PlaceholderColorProperty, value); }
        }
    }
}
