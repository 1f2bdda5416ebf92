using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace FormsEssentials.Controls
{
    /// <summary>A map whose pins all show the PinImage icon; CustomPins holds the pins with their titles.</summary>
    public class CustomMap : Map
    {
        public static readonly BindableProperty PinImageProperty = BindableProperty.Create(nameof(PinImage), typeof(string), typeof(CustomMap), null);

        public string PinImage
        {
            get { return (string)GetValue(PinImageProperty); }
            set { SetValue(PinImageProperty, value); }
        }

        public List<CustomPin> CustomPins { get; } = new List<CustomPin>();
    }
}
