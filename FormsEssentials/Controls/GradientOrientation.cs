/*
 * Direction of GradientContentView's gradient, starting from the top-left corner.
 */
namespace FormsEssentials.Controls
{
    public enum GradientOrientation
    {
        Vertical,
        Horizontal,
        Diagonal
    }
}
