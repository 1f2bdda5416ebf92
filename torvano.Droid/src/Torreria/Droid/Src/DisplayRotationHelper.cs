using Android.Content;
using Google.AR.Core;

namespace Torreria.Droid.Src
{
    /// <summary>
    /// Tells the AR session the surface size once after each change, so the camera image fits the
    /// view. Both AR screens are locked to portrait, so the display rotation is always 0.
    /// </summary>
    public class DisplayRotationHelper
    {
        private bool mViewportChanged;
        private int mViewportWidth;
        private int mViewportHeight;

        public DisplayRotationHelper(Context context)
        {
        }

        /// <summary>
        /// No display listener is needed while the screens cannot rotate, so there is nothing to
        /// register here or to release in OnPause.
        /// </summary>
        public void OnResume()
        {
        }

        public void OnPause()
        {
        }

        public void OnSurfaceChanged(int width, int height)
        {
            mViewportWidth = width;
            mViewportHeight = height;
            mViewportChanged = true;
        }

        public void UpdateSessionIfNeeded(Session session)
        {
            if (mViewportChanged)
            {
                session.SetDisplayGeometry(0, mViewportWidth, mViewportHeight);
                mViewportChanged = false;
            }
        }
    }
}
