// Stand-in for the Android platform: android.graphics.SurfaceTexture, the surface a camera preview is
// drawn to; it keeps the size its producer is asked to draw at.
namespace Android.Graphics
{
    public class SurfaceTexture : Java.Lang.Object
    {
        public SurfaceTexture(int texName)
        {
        }

        public int DefaultBufferWidth { get; private set; }
        public int DefaultBufferHeight { get; private set; }

        public void SetDefaultBufferSize(int width, int height)
        {
            DefaultBufferWidth = width;
            DefaultBufferHeight = height;
        }
    }
}
