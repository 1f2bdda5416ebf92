// Stands in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: loads the Forms application and passes the lifecycle and the back key to it.
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.AppCompat.App;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>With no renderers, what is on screen is Application.Current.MainPage and its modal stack.</summary>
    public class FormsAppCompatActivity : AppCompatActivity
    {
        Application mApplication;
        bool mStarted;
        List<Page> mShown = new List<Page>();

        protected void LoadApplication(Application application)
        {
            mApplication = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            global::Android.OS.MainLoop.Polling += SendAppearing;
            // A page put on screen is attached before any later message of the main thread is handled.
            application.DescendantAdded += (s, e) => { if (e.Element is Page) SendAppearing(); };
            WebViewRenderer.Attach(application);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            global::Android.OS.MainLoop.Polling -= SendAppearing;
        }

        /// <summary>As page renderers do when attached to or detached from the window: pages that come on screen appear, pages that leave it disappear.</summary>
        bool SendAppearing()
        {
            var main = mApplication?.MainPage;
            var shown = new List<Page>();
            for (var p = main == null ? null : main.Navigation.ModalStack.LastOrDefault() ?? main; p != null; )
            {
                shown.Add(p);
                if (p is FlyoutPage f) { shown.Add(f.Flyout); p = f.Detail; }
#pragma warning disable CS0618 // the app's pages still use MasterDetailPage
                else if (p is MasterDetailPage md) { shown.Add(md.Master); p = md.Detail; }
#pragma warning restore CS0618
                else p = (p as IPageContainer<Page>)?.CurrentPage;
            }
            shown.RemoveAll(p => p == null);
            if (shown.SequenceEqual(mShown)) return false;
            var gone = mShown.Except(shown).ToList();
            mShown = shown;
            foreach (var p in gone) ((IPageController)p).SendDisappearing();
            foreach (var p in shown) ((IPageController)p).SendAppearing();
            return true;
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (mApplication == null) return;
            if (mStarted) mApplication.SendResume();
            else { mStarted = true; mApplication.SendStart(); }
        }

        protected override void OnStop()
        {
            base.OnStop();
            mApplication?.SendSleep();
        }

        /// <summary>The top modal page, else the main page, may take the back key; a modal that does not is popped; else the activity ends.</summary>
        public override void OnBackPressed()
        {
            var main = mApplication?.MainPage;
            if (main != null)
            {
                var modal = main.Navigation.ModalStack.LastOrDefault();
                if (modal != null)
                {
                    if (!modal.SendBackButtonPressed()) main.Navigation.PopModalAsync();
                    return;
                }
                if (main.SendBackButtonPressed()) return;
            }
            base.OnBackPressed();
        }
    }
}
