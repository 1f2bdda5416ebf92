// Stands in for Rg.Plugins.Popup.Pages.PopupPage: a page shown over the current one.
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>How the popup enters and leaves; a setting only, the host draws no motion.</summary>
        public ScaleAnimation Animation { get; set; }

        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
    }
}
