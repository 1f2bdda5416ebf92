// Stands in for Xamarin.Essentials.Browser: the page opened is recorded in OutsideApp ("browser: <uri>").
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred) => OpenAsync(new Uri(uri), launchMode);

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred)
        {
            OutsideApp.Record("browser", uri.OriginalString);
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }
}
