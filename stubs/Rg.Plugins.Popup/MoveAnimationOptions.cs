// Stands in for Rg.Plugins.Popup.Enums.MoveAnimationOptions: where a popup enters from or leaves to.
namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center
    }
}
