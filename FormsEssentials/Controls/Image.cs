using FormsEssentials.Helper;
using Xamarin.Forms;

namespace FormsEssentials.Controls
{
    public class Image : Xamarin.Forms.Image
    {
        /// <summary>Recolours a one-colour icon, so one file serves every theme.</summary>
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(Image), Color.Default);

        /// <summary>Mirrors the image when the app reads right to left, for arrows that point the reading way.</summary>
        public static readonly BindableProperty IsTransformProperty = BindableProperty.Create(nameof(IsTransform), typeof(bool), typeof(Image), false,
            propertyChanged: (bindable, oldValue, newValue) => ((Image)bindable).ScaleX = (bool)newValue && FormsConstants.AppFlowDirection == FlowDirection.RightToLeft ? -1 : 1);

        public Color TintColor
        {
            get { return (Color)GetValue(TintColorProperty); }
            set { SetValue(TintColorProperty, value); }
        }

        public bool IsTransform
        {
            get { return (bool)GetValue(IsTransformProperty); }
            set { SetValue(IsTransformProperty, value); }
        }
    }
}
