/*
 * Draws a translucent filled quadrilateral, such as a detected page outline, across the view.
 * SetSceneInfo copies the quad's four corners and the size of the image they refer to.
 * UpdatePointsTransformation rotates them to the display orientation and scales them to the view's
 * size into transformedQuadrilaterals, which OnDraw traces. OnSizeChanged recomputes this mapping
 * because the scale depends on the view's width and height.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AlroTec.Android.CustomViews
{
    public class PageBorderView : View
    {
        /// <summary>
        /// An alpha of 60 of 255 makes the fill translucent.
        /// </summary>
        private static Color HP_BLUE = new Color(0, 182, 247, 60);

        private Paint paint;

        /// <summary>
        /// Corner pairs in image coordinates, ordered top-left, top-right, bottom-right,
        /// bottom-left.
        /// </summary>
        private float[] quadrilaterals;

        private SizeF originalImageSize;

		private int rotation;

		/// <summary>
		/// The same corners in view pixels after rotation and scaling; read only while
		/// IsQuadsAvailable is true.
		/// </summary>
		private float[] transformedQuadrilaterals = new float[8];

		private Matrix pointsTransformationMatrix = new Matrix();

		public PageBorderView(Context context) : base(context)
        {
            Initialize();
        }

        public PageBorderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public PageBorderView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            paint = new Paint();
            paint.AntiAlias = true;
            paint.Color = HP_BLUE;
            paint.StrokeWidth = 5;
            paint.SetStyle(Paint.Style.FillAndStroke);
        }

        /// <summary>
        /// A null scene or quad clears the outline and the rotation, and either way the view is
        /// redrawn. If this runs before layout, Width and Height are 0 and every point collapses to
        /// the origin until OnSizeChanged runs.
        /// </summary>
        public void SetSceneInfo(Com.HP.Mobile.Capture.Sdk.Model.SceneInfo mSceneInfo, int rotation)
        {
            Com.HP.Mobile.Capture.Sdk.Model.Quad quad = mSceneInfo?.Quad;
            if (quad != null)
            {
                quadrilaterals = new float[]
                {
                    quad.TopLeft.X, quad.TopLeft.Y,
                    quad.TopRight.X, quad.TopRight.Y,
                    quad.BottomRight.X, quad.BottomRight.Y,
                    quad.BottomLeft.X, quad.BottomLeft.Y
                };
                originalImageSize = quad.ContainerSize;
                this.rotation = rotation;
				var photoCropped = mSceneInfo.IsCaptured;
                UpdatePointsTransformation();
            }
            else
            {
                quadrilaterals = null;
                originalImageSize = null;
                this.rotation = 0;
            }
            Invalidate();
        }

        public void RemoveSceneInfo()
        {
            quadrilaterals = null;
            originalImageSize = null;
            rotation = 0;
            Invalidate();
        }

		/// <summary>
		/// The matrix is reused: TransformQuadrilateralToDisplayRotation fills it with the
		/// rotation, and once the points are mapped it is reset to the scale alone, which is
		/// applied in place.
		/// </summary>
		private void UpdatePointsTransformation()
		{
			if (IsQuadsAvailable())
			{
				var displaySize = GetTransformedImageSize(originalImageSize, rotation);
				TransformQuadrilateralToDisplayRotation(quadrilaterals, transformedQuadrilaterals, originalImageSize, rotation);
				pointsTransformationMatrix.Reset();
				pointsTransformationMatrix.PostScale(Width / displaySize.Width, Height / displaySize.Height);
				pointsTransformationMatrix.MapPoints(transformedQuadrilaterals);
			}
		}

		private SizeF GetTransformedImageSize(SizeF size, int cameraRotation)
		{
			// A quarter turn swaps width and height; any other value, 180 included, keeps the
			// size.
			if (cameraRotation == 90 || cameraRotation == 270)
			{
				return new SizeF(size.Height, size.Width);
			}
			else
			{
				return size;
			} 
		}

		/// <summary>
		/// Rotates about the image centre, then pre-translates so the rotated frame starts at
		/// (0,0). Example: a 400 × 300 image at 90 gets a shift of (50,50), and corner (0,0) lands
		/// at (300,0) in the 300 × 400 frame.
		/// </summary>
		private void TransformQuadrilateralToDisplayRotation(float[] srcQuad, float[] destQuad, SizeF imageSize, int cameraRotation)
		{
			var rotatedDisplaySize = GetTransformedImageSize(imageSize, cameraRotation);
			var imageCenterX = imageSize.Width / 2;
			var imageCenterY = imageSize.Height / 2;
			var matrix = pointsTransformationMatrix;
			matrix.Reset();
			matrix.PostRotate(cameraRotation, imageCenterX, imageCenterY);
			var rotatedContainerRect = new RectF(0, 0, rotatedDisplaySize.Width, rotatedDisplaySize.Height);
			matrix.MapRect(rotatedContainerRect);
			matrix.PreTranslate(-rotatedContainerRect.Left, -rotatedContainerRect.Top); // origin of rotated image to (0, 0)
			matrix.MapPoints(destQuad, srcQuad);
		}

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);
			UpdatePointsTransformation();
		}

		private bool IsQuadsAvailable()
		{
			return quadrilaterals != null && originalImageSize != null;
		}

		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);

			// The path visits the four corners and returns to the first; the FillAndStroke style
			// fills the shape and outlines it with the 5 pixel stroke.
			if (IsQuadsAvailable())
			{
				Path path = new Path();
				path.MoveTo(transformedQuadrilaterals[0], transformedQuadrilaterals[1]);
				for (int i = 2; i < transformedQuadrilaterals.Length; i += 2)
				{
					path.LineTo(transformedQuadrilaterals[i], transformedQuadrilaterals[i + 1]);
				}
				path.LineTo(transformedQuadrilaterals[0], transformedQuadrilaterals[1]);
				canvas.DrawPath(path, paint);
				path.Close();
			}
		}
    }
}
