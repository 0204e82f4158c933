using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AlroTec.Android.CustomViews
{
    /// <summary>
    /// ImageView whose image is fitted to the view and then zoomed by a factor around the centre;
    /// a drag moves the zoomed image. The zoom level is kept, so a new bitmap can be shown at the
    /// level the user left.
    /// </summary>
    public class ImageZoomView : ImageView
    {
        const float MinZoom = 1f;
        const float MaxZoom = 5f;

        private float zoom = MinZoom;
        private float panX;
        private float panY;
        private float lastTouchX;
        private float lastTouchY;

        public ImageZoomView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetScaleType(ScaleType.Matrix);
        }

        /// <summary>
        /// Shows the image at this zoom factor (1 = fitted to the view), centred.
        /// </summary>
        public void SetZoom(float scale)
        {
            zoom = Math.Max(MinZoom, Math.Min(MaxZoom, scale));
            panX = 0;
            panY = 0;
            UpdateImageMatrix();
        }

        /// <summary>
        /// Applies the zoom and position kept from before, e.g. after the bitmap was replaced.
        /// </summary>
        public void RestorePreviousZoomLevel()
        {
            UpdateImageMatrix();
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            UpdateImageMatrix();
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    lastTouchX = e.GetX();
                    lastTouchY = e.GetY();
                    return true;
                case MotionEventActions.Move:
                    panX += e.GetX() - lastTouchX;
                    panY += e.GetY() - lastTouchY;
                    lastTouchX = e.GetX();
                    lastTouchY = e.GetY();
                    UpdateImageMatrix();
                    return true;
            }
            return base.OnTouchEvent(e);
        }

        /// <summary>
        /// Fits the drawable into the view, zooms it around the view's centre and moves it by the
        /// drag offset, kept so the image never leaves an empty band where it could fill the view.
        /// </summary>
        private void UpdateImageMatrix()
        {
            var drawable = Drawable;
            if (drawable == null || Width == 0 || Height == 0 || drawable.IntrinsicWidth <= 0 || drawable.IntrinsicHeight <= 0)
                return;
            float fit = Math.Min((float)Width / drawable.IntrinsicWidth, (float)Height / drawable.IntrinsicHeight);
            float scale = fit * zoom;
            float imageWidth = drawable.IntrinsicWidth * scale;
            float imageHeight = drawable.IntrinsicHeight * scale;
            float maxPanX = Math.Max(0, (imageWidth - Width) / 2);
            float maxPanY = Math.Max(0, (imageHeight - Height) / 2);
            panX = Math.Max(-maxPanX, Math.Min(maxPanX, panX));
            panY = Math.Max(-maxPanY, Math.Min(maxPanY, panY));

            var matrix = new Matrix();
            matrix.PostScale(scale, scale);
            matrix.PostTranslate((Width - imageWidth) / 2 + panX, (Height - imageHeight) / 2 + panY);
            ImageMatrix = matrix;
            Invalidate();
        }
    }
}
