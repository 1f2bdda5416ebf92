/*
 * Adds shadow shape, colour, radius and opacity and a border width to Frame as bindable
 * properties. They only hold values: none has a change callback, so the class itself does nothing
 * when they change, and whatever draws the frame must read them.
 */
using Xamarin.Forms;

namespace FormsEssentials.Controls
{
    /// <summary>A frame whose shadow can be shaped and coloured; the platform renderer draws it.</summary>
    public class CustomFrame : Frame
    {
        public static readonly BindableProperty ShadowTypeProperty = BindableProperty.Create(nameof(ShadowType), typeof(ShadowType), typeof(CustomFrame), ShadowType.None);

        public static readonly BindableProperty ShadowColorProperty = BindableProperty.Create(nameof(ShadowColor), typeof(Color), typeof(CustomFrame), Color.Default);

        public static readonly BindableProperty ShadowRadiusProperty = BindableProperty.Create(nameof(ShadowRadius), typeof(float), typeof(CustomFrame), 0f);

        /// <summary>
        /// The defaults pair a zero radius with full opacity, so setting only ShadowRadius leaves
        /// opacity at 1.
        /// </summary>
        public static readonly BindableProperty ShadowOpacityProperty = BindableProperty.Create(nameof(ShadowOpacity), typeof(float), typeof(CustomFrame), 1f);

        /// <summary>
        /// An int, unlike the float shadow values, so widths are whole units.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(int), typeof(CustomFrame), 0);

        public ShadowType ShadowType
        {
            get { return (ShadowType)GetValue(ShadowTypeProperty); }
            set { SetValue(ShadowTypeProperty, value); }
        }

        public Color ShadowColor
        {
            get { return (Color)GetValue(ShadowColorProperty); }
            set { SetValue(ShadowColorProperty, value); }
        }

        public float ShadowRadius
        {
            get { return (float)GetValue(ShadowRadiusProperty); }
            set { SetValue(ShadowRadiusProperty, value); }
        }

        public float ShadowOpacity
        {
            get { return (float)GetValue(ShadowOpacityProperty); }
            set { SetValue(ShadowOpacityProperty, value); }
        }

        public int BorderWidth
        {
            get { return (int)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }
    }
}
