// Stands in for the Android WebViewRenderer: a WebView placed on a page loads its address (or fails to, offline) and tells the page, through Navigating and Navigated.
using System.Runtime.CompilerServices;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>No browser engine here: a URL source counts as loaded once the main thread gets to it, or as failed while the phone is offline.</summary>
    static class WebViewRenderer
    {
        static readonly ConditionalWeakTable<WebView, object> sWatched = new ConditionalWeakTable<WebView, object>();

        public static void Attach(Application application) =>
            application.DescendantAdded += (s, e) => { if (e.Element is WebView view) Watch(view); };

        static void Watch(WebView view)
        {
            if (!sWatched.TryGetValue(view, out _))
            {
                sWatched.Add(view, null);
                view.PropertyChanged += (s, e) => { if (e.PropertyName == WebView.SourceProperty.PropertyName) Load(view); };
            }
            Load(view);
        }

        static void Load(WebView view) => global::Android.OS.MainLoop.Post(() =>
        {
            if (!(view.Source is UrlWebViewSource source) || string.IsNullOrEmpty(source.Url)) return;
            var controller = (IWebViewController)view;
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, source.Url);
            controller.SendNavigating(navigating);
            if (!navigating.Cancel)
                controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, source.Url,
                    global::Android.Net.ConnectivityManager.Network == null ? WebNavigationResult.Failure : WebNavigationResult.Success));
        });
    }
}
