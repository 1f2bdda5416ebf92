// Stand-in for the ARCore sample's GL model renderer: the members the AR screens call, no drawing.
using Android.Content;

namespace Torreria.Droid.Src
{
    public class ObjectRenderer
    {
        public void CreateOnGlThread(Context context, string objAssetName, string diffuseTextureAssetName)
        {
        }

        public void setMaterialProperties(float ambient, float diffuse, float specular, float specularPower)
        {
        }

        /// <summary>
        /// The rotation (degrees about the vertical axis) turns the model towards the qibla.
        /// </summary>
        public void updateModelMatrix(float[] modelMatrix, float scaleFactor, float rotationDegrees)
        {
        }

        public void Draw(float[] cameraView, float[] cameraPerspective, float lightIntensity)
        {
        }
    }
}
