using Xamarin.Forms.Maps;

namespace FormsEssentials.Controls
{
    /// <summary>A map pin with the title its info window shows; ClassId carries the place's id.</summary>
    public class CustomPin : Pin
    {
        public string PinTitle { get; set; }
    }
}
