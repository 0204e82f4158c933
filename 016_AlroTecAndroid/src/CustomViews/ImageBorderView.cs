using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.HP.Mobile.Capture.Sdk.Model;

namespace AlroTec.Android.CustomViews
{
    /// <summary>
    /// Shows the captured page fitted to the view with its four page corners, which the user drags
    /// into place. The corners are kept in the captured image's coordinates (the quad's container
    /// size); the shown bitmap may be a scaled-down copy.
    /// </summary>
    public class ImageBorderView : ImageView
    {
        const float TouchRadius = 60f;

        /// <summary>
        /// Corners in the order GetQuadPoints returns them: top-left, top-right, bottom-left,
        /// bottom-right, each an x,y pair.
        /// </summary>
        private float[] quadPoints;
        private SizeF containerSize;
        private int draggedCorner = -1;
        private readonly Paint linePaint;
        private readonly Paint cornerPaint;

        public ImageBorderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            linePaint = new Paint();
            linePaint.AntiAlias = true;
            linePaint.Color = new Color(0, 182, 247, 255);
            linePaint.StrokeWidth = 5;
            linePaint.SetStyle(Paint.Style.Stroke);
            cornerPaint = new Paint();
            cornerPaint.AntiAlias = true;
            cornerPaint.Color = new Color(0, 182, 247, 255);
            cornerPaint.SetStyle(Paint.Style.Fill);
        }

        /// <summary>
        /// Takes the page corners found in the scene; without a quad the whole image is the page.
        /// </summary>
        public void SetSceneInfo(SceneInfo sceneInfo)
        {
            Quad quad = sceneInfo?.Quad;
            if (quad != null)
            {
                containerSize = quad.ContainerSize;
                quadPoints = new float[]
                {
                    quad.TopLeft.X, quad.TopLeft.Y,
                    quad.TopRight.X, quad.TopRight.Y,
                    quad.BottomLeft.X, quad.BottomLeft.Y,
                    quad.BottomRight.X, quad.BottomRight.Y
                };
            }
            else if (sceneInfo?.Image?.Bitmap != null)
            {
                float width = sceneInfo.Image.Bitmap.Width;
                float height = sceneInfo.Image.Bitmap.Height;
                containerSize = new SizeF(width, height);
                quadPoints = new float[] { 0, 0, width, 0, 0, height, width, height };
            }
            Invalidate();
        }

        /// <summary>
        /// The corners in image coordinates: TL, TR, BL, BR as x,y pairs.
        /// </summary>
        public float[] GetQuadPoints()
        {
            return quadPoints == null ? null : (float[])quadPoints.Clone();
        }

        /// <summary>
        /// The scale from image coordinates to view coordinates and the offset of the fitted image.
        /// </summary>
        private bool GetImageToView(out float scale, out float offsetX, out float offsetY)
        {
            scale = 0;
            offsetX = 0;
            offsetY = 0;
            if (containerSize == null || containerSize.Width <= 0 || containerSize.Height <= 0 || Width == 0 || Height == 0)
                return false;
            scale = Math.Min(Width / containerSize.Width, Height / containerSize.Height);
            offsetX = (Width - containerSize.Width * scale) / 2;
            offsetY = (Height - containerSize.Height * scale) / 2;
            return true;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            float scale, offsetX, offsetY;
            if (quadPoints == null || !GetImageToView(out scale, out offsetX, out offsetY))
                return;
            float[] p = new float[8];
            for (int i = 0; i < 8; i += 2)
            {
                p[i] = offsetX + quadPoints[i] * scale;
                p[i + 1] = offsetY + quadPoints[i + 1] * scale;
            }
            // TL-TR, TR-BR, BR-BL, BL-TL
            canvas.DrawLines(new float[]
            {
                p[0], p[1], p[2], p[3],
                p[2], p[3], p[6], p[7],
                p[6], p[7], p[4], p[5],
                p[4], p[5], p[0], p[1]
            }, linePaint);
            for (int i = 0; i < 8; i += 2)
            {
                canvas.DrawCircle(p[i], p[i + 1], 20, cornerPaint);
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            float scale, offsetX, offsetY;
            if (quadPoints == null || !GetImageToView(out scale, out offsetX, out offsetY))
                return base.OnTouchEvent(e);
            float x = (e.GetX() - offsetX) / scale;
            float y = (e.GetY() - offsetY) / scale;
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    draggedCorner = -1;
                    float nearest = TouchRadius / scale;
                    for (int i = 0; i < 4; i++)
                    {
                        float distance = (float)Math.Sqrt(Math.Pow(quadPoints[i * 2] - x, 2) + Math.Pow(quadPoints[i * 2 + 1] - y, 2));
                        if (distance <= nearest)
                        {
                            nearest = distance;
                            draggedCorner = i;
                        }
                    }
                    return draggedCorner >= 0;
                case MotionEventActions.Move:
                    if (draggedCorner < 0)
                        return false;
                    quadPoints[draggedCorner * 2] = Math.Max(0, Math.Min(containerSize.Width, x));
                    quadPoints[draggedCorner * 2 + 1] = Math.Max(0, Math.Min(containerSize.Height, y));
                    Chimera.ViewModels.Analytics.DataAcquisitionHelper.ManualQuadEdited = true;
                    Invalidate();
                    return true;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    draggedCorner = -1;
                    return true;
            }
            return base.OnTouchEvent(e);
        }
    }
}
