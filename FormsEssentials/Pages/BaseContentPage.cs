using FormsEssentials.Helper;
using Xamarin.Forms;

namespace FormsEssentials.Pages
{
    /// <summary>
    /// Base of the app's pages: they draw their own header, so the navigation bar is hidden, and
    /// they read in the app's direction.
    /// </summary>
    public class BaseContentPage : ContentPage
    {
        /// <summary>The page's name as users see it, for screen reporting.</summary>
        public string PageName;

        public BaseContentPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            FlowDirection = FormsConstants.AppFlowDirection;
        }
    }
}
