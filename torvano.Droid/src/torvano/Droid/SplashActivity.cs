using Android.App;
using Android.Content;
using Android.OS;

namespace torvano.Droid
{
    /// <summary>
    /// Launcher entry, also opened by the home-screen widget. It only starts MainActivity and
    /// leaves the back stack, so Back from the app does not return here.
    /// </summary>
    [Activity(Label = "@string/app_name", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(new Intent(this, typeof(MainActivity)));
            Finish();
        }
    }
}
