// Stand-in for the Android platform: android.view.TextureView. Its surface texture becomes available once the
// view has a size, and is destroyed when the view leaves its window.
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    /// <summary>
    /// A stub of android.view.TextureView: it does not draw, and the surface texture comes from a
    /// size change, not from being attached to a window.
    /// </summary>
    public class TextureView : View
    {
        Matrix _transform = new Matrix();

        public TextureView(Context context) : base(context) { }
        public TextureView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextureView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public TextureView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        public ISurfaceTextureListener SurfaceTextureListener { get; set; }

        public SurfaceTexture SurfaceTexture { get; private set; }

        public bool IsAvailable => SurfaceTexture != null;

        public void SetTransform(Matrix transform) => _transform = transform ?? new Matrix();

        /// <summary>
        /// The argument is ignored, and the view's own matrix is returned, so changing the result
        /// changes the view's transform; Android copies into the given matrix instead.
        /// </summary>
        public Matrix GetTransform(Matrix transform) => _transform;

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            if (w <= 0 || h <= 0)
                return;
            if (SurfaceTexture == null)
            {
                SurfaceTexture = new SurfaceTexture(0);
                SurfaceTexture.SetDefaultBufferSize(w, h);
                SurfaceTextureListener?.OnSurfaceTextureAvailable(SurfaceTexture, w, h);
            }
            else
                SurfaceTextureListener?.OnSurfaceTextureSizeChanged(SurfaceTexture, w, h);
        }

        /// <summary>The view left its window: the listener is asked to release the surface texture.</summary>
        public void ReleaseSurface()
        {
            if (SurfaceTexture == null)
                return;
            var texture = SurfaceTexture;
            SurfaceTexture = null;
            // The listener's return value is ignored and the texture is never released; Android
            // releases it when the listener returns true.
            SurfaceTextureListener?.OnSurfaceTextureDestroyed(texture);
        }

        /// <summary>A new frame reached the surface texture.</summary>
        public void OnFrameAvailable()
        {
            if (SurfaceTexture != null)
                SurfaceTextureListener?.OnSurfaceTextureUpdated(SurfaceTexture);
        }

        public interface ISurfaceTextureListener
        {
            void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height);
            bool OnSurfaceTextureDestroyed(SurfaceTexture surface);
            void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height);
            void OnSurfaceTextureUpdated(SurfaceTexture surface);
        }
    }
}
