using Xamarin.Forms;

namespace FormsEssentials.Controls
{
    /// <summary>A label whose text is HTML, for texts the server sends with markup.</summary>
    public class HTMLLabel : Xamarin.Forms.Label
    {
        public HTMLLabel()
        {
            TextType = TextType.Html;
        }
    }
}
