using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.Core.Content;
using FormsEssentials.DependencyServices;
using Plugin.CurrentActivity;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.Dependency(typeof(torvano.Droid.DependencyServices.CommonUtilsAndroid))]
namespace torvano.Droid.DependencyServices
{
    /// <summary>
    /// The Android side of the shared app's loader, status bar, document viewer and battery
    /// prompt. Everything works on the current activity.
    /// </summary>
    public class CommonUtilsAndroid : ICommonUtils
    {
        /// <summary>
        /// One dialog for the app: the shared code shows and dismisses it in pairs, and a second
        /// ShowLoading while it is up keeps the one already shown.
        /// </summary>
        private static Dialog mProgresDialog;

        public void ShowLoading(string title = "", string message = "")
        {
            var activity = CrossCurrentActivity.Current.Activity;
            // A dialog belongs to the activity it was made for, so a new one is made after the
            // activity changed.
            if (mProgresDialog == null || mProgresDialog.Context != activity)
            {
                mProgresDialog = new Dialog(activity, Resource.Style.full_screen_dialog);
                mProgresDialog.Window.RequestFeature(WindowFeatures.NoTitle);
                mProgresDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                mProgresDialog.SetContentView(LayoutInflater.FromContext(activity).Inflate(Resource.Layout.custom_loading_view, null));
                mProgresDialog.SetCancelable(false);
                mProgresDialog.SetCanceledOnTouchOutside(false);
            }
            if (!mProgresDialog.IsShowing)
            {
                mProgresDialog.Show();
            }
        }

        public void DismissLoading()
        {
            if (mProgresDialog != null && mProgresDialog.IsShowing)
            {
                mProgresDialog.Dismiss();
            }
        }

        public void StatusbarColor(Xamarin.Forms.Color color)
        {
            CrossCurrentActivity.Current.Activity.Window.SetStatusBarColor(color.ToAndroid());
        }

        /// <summary>
        /// Hands the PDF to a viewer through the app's FileProvider, since a bare file URI may not
        /// leave the app. With no viewer installed StartActivity throws to the caller's catch.
        /// </summary>
        public void OpenDocument(string path)
        {
            var context = Application.Context;
            var uri = FileProvider.GetUriForFile(context, context.PackageName + ".fileprovider", new Java.IO.File(path));
            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, "application/pdf");
            intent.AddFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);
            context.StartActivity(intent);
        }

        public void OpenBATTERY_OPTIMIZATIONS()
        {
            var context = Application.Context;
            var intent = new Intent(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);
            intent.SetData(Android.Net.Uri.Parse("package:" + context.PackageName));
            intent.AddFlags(ActivityFlags.NewTask);
            context.StartActivity(intent);
        }
    }
}
