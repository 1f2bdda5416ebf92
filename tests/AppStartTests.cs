using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using torvano;
using torvano.Droid;
using torvano.Helpers;
using torvano.Pages;
using Xamarin.Forms;
using Xunit;

namespace Torreria.Tests
{
    /// <summary>
    /// The shared app's start on the Forms platform stand-in: the first start asks for the language,
    /// a start with a saved city opens the side-menu page on Home. In the "Forms app" collection, as
    /// it makes the current application.
    /// </summary>
    [Collection("Forms app")]
    public class AppStartTests
    {
        /// <summary>The launcher's way in: the splash screen opens MainActivity, which loads a new App.</summary>
        static Page Start()
        {
            ActivityStack.Reset();
            new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
            Android.App.Application.Context.StartActivity(new Intent(Android.App.Application.Context, typeof(SplashActivity)));
            MainLoop.RunUntilIdle(TimeSpan.FromSeconds(10));
            var app = Assert.IsType<App>(Xamarin.Forms.Application.Current);
            return Assert.IsType<NavigationPage>(app.MainPage).CurrentPage;
        }

        [Fact]
        public void FirstStartAsksForTheLanguageAndASavedCityOpensHome()
        {
            TestDevice.Reset();

            Assert.IsType<LanguagePage>(Start());

            Settings.Location = new Torreria.Models.City.Location { CityName = "Dubai", CityId = 1 };
            var master = Assert.IsType<MainMasterPage>(Start());
            Assert.IsType<SideMenu>(master.Master);
            Assert.IsType<HomePage>(master.Detail);
        }
    }
}
