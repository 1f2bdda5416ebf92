using System.Threading.Tasks;
using FormsEssentials.Helper;
using FormsEssentials.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FormsEssentials
{
    /// <summary>Navigation of the current application, so view models need no page to navigate.</summary>
    public static class NavigationServices
    {
        static Page MainPage => Application.Current.MainPage;

        /// <summary>
        /// Starts a new navigation stack with page at its root; the old stack and any popup over
        /// it are dropped. The bar colour is that of the stack's navigation bar.
        /// </summary>
        public static async Task SetMainPage(Page page, string barColor)
        {
            await PopupNavigation.Instance.PopAllAsync(false);
            Application.Current.MainPage = new NavigationPage(page)
            {
                BarBackgroundColor = Color.FromHex(barColor),
                FlowDirection = FormsConstants.AppFlowDirection
            };
        }

        public static Task OpenPage(Page page, bool animated = false)
        {
            return MainPage.Navigation.PushAsync(page, animated);
        }

        public static Task ClosePage(bool animated = false)
        {
            return MainPage.Navigation.PopAsync(animated);
        }

        public static Task OpenPopupPage(PopupPage page, bool animated = false)
        {
            return PopupNavigation.Instance.PushAsync(page, animated);
        }

        public static Task ClosePopupPage(bool animated = false)
        {
            return PopupNavigation.Instance.PopAsync(animated);
        }

        /// <summary>A message with one button that only closes it.</summary>
        public static Task DisplayAlert(string message, string ok, AlertConfig config = null)
        {
            return Alert(string.Empty, message, null, ok, config);
        }

        /// <summary>One button; true when it was chosen rather than the alert dismissed.</summary>
        public static Task<bool> DisplayAlert(string title, string message, string ok, AlertConfig config)
        {
            return Alert(title, message, ok, null, config);
        }

        /// <summary>True when accept was chosen.</summary>
        public static Task<bool> DisplayAlert(string title, string message, string accept, string cancel, AlertConfig config = null)
        {
            return Alert(title, message, accept, cancel, config);
        }

        static Task<bool> Alert(string title, string message, string accept, string cancel, AlertConfig config)
        {
            var flow = (config ?? new AlertConfig()).FlowDirection;
            if (cancel != null)
                return MainPage.DisplayAlert(title, message, accept, cancel, flow);
            // Page.DisplayAlert insists on a cancel button; a one-button alert whose answer
            // counts goes out the way the page sends its own.
            var args = new Xamarin.Forms.Internals.AlertArguments(title, message, accept, null) { FlowDirection = flow };
            MessagingCenter.Send(MainPage, Page.AlertSignalName, args);
            return args.Result.Task;
        }
    }
}
