/*
 * Opens one of two augmented-reality activities after checking ARCore availability, and is
 * registered as the Xamarin.Forms implementation of IARService. Both public entry points pass an
 * activity type to OpenIfArSupported, which rechecks every second while the result is transient.
 * It then either calls StartArActivity or shows an alert in Arabic or English, chosen by the app
 * language setting. StartArActivity starts the activity only when the ARCore package is installed
 * and enabled, and otherwise offers its store page.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using FormsEssentials;
using Google.AR.Core;
using Google.AR.Core.Exceptions;
using Torreria.Droid.Src.Activities;
using torvano.DependencyServices;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using static System.Net.Mime.MediaTypeNames;

[assembly: Xamarin.Forms.Dependency(typeof(torvano.Droid.DependencyServices.IARServiceImplementation))]
namespace torvano.Droid.DependencyServices
{
    public class IARServiceImplementation : IARService
    {
        public void OpenAr()
        {
            try
            {
                OpenIfArSupported(typeof(AugmentedrealityQuibla));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private async void OpenIfArSupported(Type activity)
        {
            ArCoreApk.Availability availability = ArCoreApk.Instance.CheckAvailability(global::Android.App.Application.Context);
            // A transient result means ARCore is still checking; a recheck is scheduled one second
            // later and decides then.
            if (availability.IsTransient)
            {
                // The handler is bound to the calling thread's looper, so the recheck runs on that
                // thread and repeats every second until the result is no longer transient.
                var handler = new global::Android.OS.Handler();
                handler.PostDelayed(() => { OpenIfArSupported(activity); }, 1000);
                return;
            }
            if (availability.IsSupported)
            {
                StartArActivity(activity);

            }
            else
            {
                if (Helpers.GlobalSettings.Language == Models.AppLanguage.Arabic)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "لا يدعم جهازك خاصية الواقع الافتراضي", "حسناً");
                }
                else
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "This device does not support the Augmented Reality application", "Ok");
                }
            }
        }
        public void StartArActivity(Type activity)
        {
            var packageManager = CrossCurrentActivity.Current.Activity.PackageManager;
            string arCorePackage = "com.google.ar.core";
            bool appInstalled = false;
            try
            {
                // GetApplicationInfo throws NameNotFoundException when the package is absent, and
                // Enabled is false when it is installed but disabled; either way the store prompt
                // is shown.
                appInstalled = packageManager.GetApplicationInfo(arCorePackage, 0).Enabled;
            }
            catch (PackageManager.NameNotFoundException)
            {
                appInstalled = false;
            }
            if (appInstalled)
            {
                CrossCurrentActivity.Current.Activity.StartActivity(new Intent(CrossCurrentActivity.Current.Activity, activity));
            }
            else
            {
                var alert = new global::Android.App.AlertDialog.Builder(CrossCurrentActivity.Current.Activity);
                alert.SetTitle("");
                alert.SetMessage("");
                // Not cancelable, so Back does not close it, and its only button is Yes.
                alert.SetCancelable(false);
                alert.SetPositiveButton("Yes", (senderAlert2, args2) =>
                {
                    Intent launchIntent = new Intent(Intent.ActionView);
                    launchIntent.AddFlags(ActivityFlags.NewTask);
                    // The market scheme opens the package's details page in the store app.
                    launchIntent.SetData(Android.Net.Uri.Parse("market://details?id=" + arCorePackage));
                    CrossCurrentActivity.Current.Activity.StartActivity(launchIntent);
                });
                alert.Create().Show();
            }
        }
        public void OpenMoonAr()
        {
            try
            {
                OpenIfArSupported(typeof(AugmentedRealityMoonActivity));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
