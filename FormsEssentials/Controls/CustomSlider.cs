/*
 * Adds MinColor and MaxColor to Slider as bindable properties, so they can come from bindings or
 * DynamicResource. Both start at Color.Default, and no change callback acts on them here.
 */
using Xamarin.Forms;

namespace FormsEssentials.Controls
{
    /// <summary>A slider whose track colours can come from dynamic resources.</summary>
    public class CustomSlider : Slider
    {
        /// <summary>
        /// Color.Default stands for no colour chosen.
        /// </summary>
        public static readonly BindableProperty MinColorProperty = BindableProperty.Create(nameof(MinColor), typeof(Color), typeof(CustomSlider), Color.Default);

        public static readonly BindableProperty MaxColorProperty = BindableProperty.Create(nameof(MaxColor), typeof(Color), typeof(CustomSlider), Color.Default);

        public Color MinColor
        {
            get { return (Color)GetValue(MinColorProperty); }
            set { SetValue(MinColorProperty, value); }
        }

        public Color MaxColor
        {
            get { return (Color)GetValue(MaxColorProperty); }
            set { SetValue(MaxColorProperty, value); }
        }
    }
}
