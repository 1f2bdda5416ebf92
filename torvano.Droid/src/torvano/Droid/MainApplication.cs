using System;
using Android.App;
using Android.Runtime;
using Plugin.CurrentActivity;

namespace torvano.Droid
{
    /// <summary>
    /// Process start: lets CrossCurrentActivity follow the foreground activity, which the AR
    /// service starts its screens from.
    /// </summary>
    [Application]
    public class MainApplication : Application
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            CrossCurrentActivity.Current.Init(this);
        }
    }
}
