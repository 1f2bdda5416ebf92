using Xamarin.Forms;

namespace torvano.Pages
{
    /// <summary>
    /// A tutorial dot; a tap moves the carousel to the slide at its index.
    /// </summary>
    public class DotButton : Button
    {
        public int index;
    }
}
