// Stand-in for the ARCore sample's GL plane renderer: the members the AR screens call, no drawing.
using Android.Content;

namespace Torreria.Droid.Src
{
    public class PlaneRenderer
    {
        public void CreateOnGlThread(Context context, string gridDistanceTextureName)
        {
        }
    }
}
