// Stand-in for the ARCore sample's GL point-cloud renderer: the members the AR screens call, no drawing.
using Android.Content;
using Google.AR.Core;

namespace Torreria.Droid.Src
{
    public class PointCloudRenderer
    {
        public void CreateOnGlThread(Context context)
        {
        }

        public void Update(PointCloud cloud)
        {
        }

        public void Draw(Pose pose, float[] cameraView, float[] cameraPerspective)
        {
        }
    }
}
