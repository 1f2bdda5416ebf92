// Stands in for Rg.Plugins.Popup.Services.PopupNavigation: the stack of open popups.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        readonly List<PopupPage> mStack = new List<PopupPage>();

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        /// <summary>The open popups, the top one last; the host draws them over the page.</summary>
        public IReadOnlyList<PopupPage> PopupStack => mStack;

        /// <summary>The popup hangs under the application, as on a device, so its dynamic resources resolve.</summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current;
            mStack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            var page = mStack[mStack.Count - 1];
            mStack.RemoveAt(mStack.Count - 1);
            page.SendDisappearing();
            page.Parent = null;
            return Task.CompletedTask;
        }

        public async Task PopAllAsync(bool animate = true)
        {
            while (mStack.Count > 0)
            {
                await PopAsync(animate);
            }
        }
    }
}
