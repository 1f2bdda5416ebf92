using System;
using Android.Views;

namespace Torreria.Droid.Src
{
    /// <summary>
    /// Hands single taps and touch-downs to the screen's lambdas; a missing handler leaves the
    /// event unhandled.
    /// </summary>
    public class SimpleTapGestureDetector : GestureDetector.SimpleOnGestureListener
    {
        public Func<MotionEvent, bool> SingleTapUpHandler { get; set; }
        public Func<MotionEvent, bool> DownHandler { get; set; }

        public override bool OnSingleTapUp(MotionEvent e)
        {
            return SingleTapUpHandler?.Invoke(e) ?? false;
        }

        public override bool OnDown(MotionEvent e)
        {
            return DownHandler?.Invoke(e) ?? false;
        }
    }
}
