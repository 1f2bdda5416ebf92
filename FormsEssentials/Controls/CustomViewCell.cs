using Xamarin.Forms;

namespace FormsEssentials.Controls
{
    /// <summary>A cell drawn without the platform's selection highlight; the app marks selection itself.</summary>
    public class CustomViewCell : ViewCell
    {
    }
}
