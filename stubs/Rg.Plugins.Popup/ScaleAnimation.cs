// Stands in for Rg.Plugins.Popup.Animations.ScaleAnimation: the popup's scale animation settings.
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// Holds settings only; unlike the library's class, it animates nothing.
    /// </summary>
    public class ScaleAnimation
    {
        public double ScaleIn { get; set; }

        public double ScaleOut { get; set; }

        public uint DurationIn { get; set; }

        public uint DurationOut { get; set; }

        public Easing EasingIn { get; set; }

        public Easing EasingOut { get; set; }

        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }
    }
}
