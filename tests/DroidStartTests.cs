using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using FormsEssentials.Helper;
using torvano.Droid;
using Xunit;

namespace Torreria.Tests
{
    /// <summary>
    /// The Android layer's start: the launcher opens MainActivity, which starts the Forms app with
    /// the services it registers. In the "Forms app" collection, as it makes the current application.
    /// </summary>
    [Collection("Forms app")]
    public class DroidStartTests
    {
        [Fact]
        public void LauncherStartsTheAppWithThePlatformFontScale()
        {
            ActivityStack.Reset();
            Resources.System.Configuration.FontScale = 1.25f;
            try
            {
                new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
                Application.Context.StartActivity(new Intent(Application.Context, typeof(SplashActivity)));
                MainLoop.RunPending();

                Assert.IsType<MainActivity>(ActivityStack.Current);
                var app = Assert.IsType<torvano.App>(Xamarin.Forms.Application.Current);
                // App divides its sizes by the platform's scale: 10 / 1.25 = 8.
                Assert.Equal(8 + FormsConstants.FontSize, (double)app.Resources["FontSize10"], 3);
            }
            finally
            {
                Resources.System.Configuration.FontScale = 1f;
            }
        }
    }
}
