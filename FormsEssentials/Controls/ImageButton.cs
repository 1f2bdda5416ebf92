/*
 * Derives from the Xamarin.Forms ImageButton without adding any member.
 */
namespace FormsEssentials.Controls
{
    public class ImageButton : Xamarin.Forms.ImageButton
    {
    }
}
