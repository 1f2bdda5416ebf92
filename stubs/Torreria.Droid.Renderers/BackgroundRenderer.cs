// Stand-in for the ARCore sample's GL camera-background renderer: the members the AR screens call, no drawing.
using Android.Content;
using Google.AR.Core;

namespace Torreria.Droid.Src
{
    public class BackgroundRenderer
    {
        /// <summary>
        /// The camera texture name handed to Session.SetCameraTextureName; -1 until created.
        /// </summary>
        public int TextureId { get; private set; } = -1;

        public void CreateOnGlThread(Context context)
        {
            // The first texture name GL hands out.
            TextureId = 1;
        }

        public void Draw(Frame frame)
        {
        }
    }
}
