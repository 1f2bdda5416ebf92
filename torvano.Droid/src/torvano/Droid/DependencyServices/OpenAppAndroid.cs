/*
 * Opens another installed app by its package name from the application context, or, when the
 * package has no launch intent, opens that package's store page instead, and is registered as the
 * Xamarin.Forms implementation of IOpenApp.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Torreria.DependencyServices;
using torvano.DependencyServices;

[assembly: Xamarin.Forms.Dependency(typeof(torvano.Droid.DependencyServices.OpenAppAndroid))]
namespace torvano.Droid.DependencyServices
{
    public class OpenAppAndroid : IOpenApp
    {
       
        public void OpenExternalApp(string appname)
        {
                Intent launchIntent = global::Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage(appname);
                // GetLaunchIntentForPackage returns null when the package is not installed or has
                // no launcher activity.
                if (launchIntent != null)
                 {
                    // NewTask is needed because the activity is started from the application
                    // context rather than from an activity.
                    launchIntent.AddFlags(ActivityFlags.NewTask);
                    global::Android.App.Application.Context.StartActivity(launchIntent);
                 }
                else
                 {
                    launchIntent = new Intent(Intent.ActionView);
                    launchIntent.AddFlags(ActivityFlags.NewTask);
                    launchIntent.SetData(Android.Net.Uri.Parse("market://details?id=" + appname));
                    global::Android.App.Application.Context.StartActivity(launchIntent);
                }

        }


    }
}
