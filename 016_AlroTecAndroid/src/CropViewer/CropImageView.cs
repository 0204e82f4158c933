/*
 * Draws an adjustable crop rectangle over the image shown in an ImageView and keeps it in step
 * with the shared ViewerViewModel's CropRectDisplay. OnTouchEvent routes each gesture.
 * GetAffectedDragHandle picks a corner, an edge midpoint or the interior. AdjustRectangle then
 * moves only leftTop and rightBottom inside the image bounds. SetPoints derives every other handle
 * and the guide lines from those two points. Each OnDraw writes the rectangle into the view model
 * through getCroppedBitmap and, when no corner is held, reads it back into the corners. The handle
 * points and the held handle are static, so all instances share them.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.ViewModels;
using AlroTec.Android.Fragments;
using System;

namespace AlroTec.Android.CropViewer
{
    /// <summary>
    /// Image bounds come from ImageMatrix and the view's padding, and SetBounds recomputes them on
    /// each ResetPoints, so the overlay follows the image's current placement.
    /// </summary>
    class CropImageView : ImageView
	{
        /// <summary>
        /// Static, and overwritten from the middle_circle_radius dimension each time an instance is
        /// initialized.
        /// </summary>
        private static float MiddleCircleRadius = 10;
        private ViewModelMaster vmMaster;
        private Utilities utility;
		private ViewerViewModel _viewerVM;
		private float STROKE_WIDTH = 8.0f;
        private Paint paint = new Paint();

		/// <summary>
		/// Receives the nine ImageMatrix values; indexes 0 and 4 are the x and y scale, 2 and 5 the
		/// x and y translation.
		/// </summary>
		public float[] floatval = new float[9];
		/// <summary>
		/// Four line segments of four floats each (x0, y0, x1, y1) for Canvas.DrawLines: two
		/// vertical and two horizontal lines at thirds of the rectangle.
		/// </summary>
		public float[] points = new float[16];
		private float[] pointsToCopy = new float[16];

        /// <summary>
        /// Handle positions in view pixels. Only leftTop and rightBottom are edited directly, and
        /// SetPoints recomputes the others from them; previous holds the last touch point for DRAG
        /// deltas.
        /// </summary>
        private static PointF leftTop, leftBottom, rightBottom, rightTop, left, right, top, bottom, previous;

        private bool initial = true;
        /// <summary>
        /// getBitamp is true while the drawing cache is built, so OnDraw skips the overlay;
        /// isZooming is true only while a corner handle is held.
        /// </summary>
        private bool getBitamp, isZooming;
        /// <summary>
        /// _bitmap is allocated on the first touch only, sized to the cached view plus leftBound
        /// and topBound; _canvas draws into it and bitmapCopy holds the snapshot of the view.
        /// </summary>
        private Bitmap _bitmap;
        private BitmapShader _bitmapShader;
        /// <summary>
        /// point1 to point4 are scratch points used to test candidate positions before a corner is
        /// moved; translatePoint is the shader offset computed by SetTranslatePoint.
        /// </summary>
        private PointF point1, point2, point3, point4, translatePoint;
        private Canvas _canvas;
        private Matrix zoomMatrix;
        private Paint zoomPaint;
        private Paint shaderPaint;
        /// <summary>
        /// Set to 1 in Initialize, and nothing else in this class changes it.
        /// </summary>
        private float zoomfactor;
        /// <summary>
        /// SetTranslatePoint places the held corner at half or three halves of this value inside
        /// the shader space.
        /// </summary>
        private int PREVIEW_RADIUS = 100;

        private Context context;

        /// <summary>
        /// leftBound to bottomBound are the image area on screen, inset by 5 dp; _leftBound to
        /// _bottomBound are the rectangle last read from CropRectDisplay.
        /// </summary>
        private float leftBound, rightBound, topBound, bottomBound, _leftBound, _rightBound, _topBound, _bottomBound;
        private Bitmap bitmapCopy;
        private float deltaX, deltaY;
        /// <summary>
        /// Last touch position, also read by isTouchCircle.
        /// </summary>
        private float curX, curY;

        #region affectedDragHandle
        /// <summary>
        /// The handle the current gesture holds, chosen on Down and reset to NONE on Up.
        /// </summary>
        private static int affectedDragHandle;
        /// <summary>
        /// Half-size in pixels of the square hit area around each handle, and the size that the
        /// rectangle's width and height must stay above while an edge or corner is moved.
        /// </summary>
        private int BUFFER;
        /// <summary>
        /// DRAG moves the whole rectangle, the single-side names are edge midpoints, the combined
        /// names are corners, and NONE means the touch missed every handle.
        /// </summary>
        private const int DRAG = 0,
                          LEFT = 1,
                          TOP = 2,
                          RIGHT = 3,
                          BOTTOM = 4,
                          LEFT_TOP = 5,
                          LEFT_BOTTOM = 6,
                          RIGHT_TOP = 7,
                          RIGHT_BOTTOM = 8,
                          NONE = 9;
        #endregion
		/// <summary>
		/// Every constructor runs Initialize, which reads dimension resources through the view's
		/// Resources.
		/// </summary>
		public CropImageView(Context context) : base(context)
        {
            this.context = context;
            Initialize();
        }

        public CropImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.context = context;
            Initialize();
        }

        public CropImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.context = context;
            Initialize();
        }

        /// <summary>
        /// Order matters: the dimmed surround, the guide lines and the rectangle come first, and
        /// DrawCropRectangle writes the rectangle into the view model before DrawDragHandlerCircle
        /// reads it back into the corners.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            
            // Bounds depend on ImageMatrix and padding, so they are first loaded at draw time;
            // resetInitial makes the next draw load them again.
            if (initial)
            {
                initial = false;
                ResetPoints();
            }

            // BuildDrawingCache in OnTouchEvent draws the view through this method, and returning
            // here keeps the overlay out of the captured bitmap.
            if (getBitamp)
                return;
            
            FillOutsideCropViewRrect(canvas, paint);
            DrawGuideLines(canvas, paint);
            DrawCropRectangle(canvas, paint);

            // While a corner is held, the snapshot is redrawn into the off-screen _canvas at the
            // image offset and the midpoint circles are skipped; otherwise the circles are drawn
            // and the corners are reloaded.
            if (isZooming)
            {
                _canvas.DrawColor(utility.GetColorFromInteger(Resource.Color.transparent_color));
                _canvas.DrawBitmap(bitmapCopy, leftBound, topBound, zoomPaint);
            }
            else
                DrawDragHandlerCircle(canvas, paint);
        }

		/// <summary>
		/// Always returns true, so the view keeps receiving Move and Up for a gesture, even one
		/// that started on no handle.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent e)
        {
            curX = e.GetX();
            curY = e.GetY();

            switch (e.Action)
            {
                case MotionEventActions.Down:
                    affectedDragHandle = GetAffectedDragHandle(curX, curY);

                    // A miss returns without setting previous or redrawing; later Move events
                    // reach AdjustRectangle, which does nothing for NONE.
                    if (affectedDragHandle == NONE)
                        return true;
                    // Seeds the DRAG delta, so the first Move measures from the touch point.
                    previous.Set(curX, curY);

                    if (affectedDragHandle == LEFT_TOP || affectedDragHandle == LEFT_BOTTOM ||
                            affectedDragHandle == RIGHT_TOP || affectedDragHandle == RIGHT_BOTTOM)
                        isZooming = true;

                    getBitamp = true;
                    // The snapshot is built on the first touch only; later touches reuse _bitmap
                    // and bitmapCopy.
                    if (_bitmap == null)
                    {
                        this.DrawingCacheEnabled = true;
                        this.BuildDrawingCache();
                        Bitmap fullBitmap = this.GetDrawingCache(true);
						// The target is larger by leftBound and topBound, so bitmapCopy can be
						// drawn at that offset without losing its right and bottom edges.
						_bitmap = Bitmap.CreateBitmap(fullBitmap.Width + (int)leftBound, fullBitmap.Height + (int)topBound, Bitmap.Config.Argb8888);
						_canvas.SetBitmap(_bitmap);
						bitmapCopy = Bitmap.CreateBitmap(fullBitmap);
						this.DrawingCacheEnabled = false;
                    }
                    getBitamp = false;
                    // A new shader is made on each Down; the zoom matrix scales by zoomfactor and
                    // shifts by -translatePoint, so the area around the held corner lands near the
                    // shader origin.
                    _bitmapShader = new BitmapShader(_bitmap, Shader.TileMode.Clamp, Shader.TileMode.Clamp);
                    shaderPaint.SetShader(_bitmapShader);
                    _canvas.DrawColor(utility.GetColorFromInteger(Resource.Color.white_color));
                    _canvas.DrawBitmap(bitmapCopy, leftBound, topBound, zoomPaint);
                    zoomMatrix.Reset();
                    SetTranslatePoint();
                    zoomMatrix.PostScale(zoomfactor, zoomfactor);
                    zoomMatrix.PostTranslate(-translatePoint.X, -translatePoint.Y);
                    _bitmapShader.SetLocalMatrix(zoomMatrix);
                    break;
                case MotionEventActions.Move:
                    // The shader offset tracks the corner as it moves; only corners set isZooming,
                    // so edges and DRAG skip this.
                    if (isZooming)
                    {
                        zoomMatrix.Reset();
                        SetTranslatePoint();
                        zoomMatrix.PostScale(zoomfactor, zoomfactor);
                        zoomMatrix.PostTranslate(-translatePoint.X, -translatePoint.Y);
                        _bitmapShader.SetLocalMatrix(zoomMatrix);
                    }

					// For DRAG, AdjustRectangle reads previous, so it must run before previous
					// moves to the new point.
					AdjustRectangle(curX, curY);

					previous.Set(curX, curY);
                    break;
                case MotionEventActions.Up:
                    affectedDragHandle = NONE;
                    // previous is replaced by a new zero point, and because the field is static,
                    // the replacement applies to every instance.
                    previous = new PointF();
                    // Reset drops the shader attached on Down.
                    shaderPaint.Reset();
                    isZooming = false;
                    break;
            }

            // Every event, including Up, redraws, so the overlay and the view model follow the
            // gesture.
            Invalidate();

            return true;
        }

        /// <summary>
        /// Moves only leftTop or rightBottom on each axis. A candidate position is accepted when it
        /// lies inside the image bounds and keeps the rectangle larger than BUFFER; otherwise the
        /// edge is pinned to the bound it crossed or stays where it was. Edge and corner handles
        /// follow the finger's absolute position, while DRAG uses the change since previous.
        /// SetPoints then rebuilds the other handles and the guide lines.
        /// </summary>
        private void AdjustRectangle(float x, float y)
        {
            switch (affectedDragHandle)
            {
                // Example: with leftTop.X 100, rightBottom.X 400 and BUFFER 40, a touch at x 380
                // leaves a width of 20, so the edge stays at 100; a touch left of leftBound pins
                // the edge to leftBound.
                case LEFT:
                    deltaX = x - leftTop.X;
                    point1.Set(leftTop.X + deltaX, leftTop.Y);
                    if (IsInImageBounds(point1) && rightBottom.X - point1.X > BUFFER)
                        leftTop.Offset(deltaX, 0);
                    else
                    {
                        if (point1.X <= leftBound)
                            leftTop.Set(leftBound, leftTop.Y);
                        else if (point1.Y <= topBound)
                            leftTop.Set(leftTop.X, topBound);
                    }
                    break;
                case TOP:
                    deltaY = y - leftTop.Y;
                    point1.Set(leftTop.X, leftTop.Y + deltaY);
                    if (IsInImageBounds(point1) && rightBottom.Y - point1.Y > BUFFER)
                        leftTop.Offset(0, deltaY);
                    else
                    {
                        if (point1.Y <= topBound)
                            leftTop.Set(leftTop.X, topBound);
                        else if (point1.X <= leftBound)
                            leftTop.Set(leftBound, leftTop.Y);
                    }
                    break;
                case RIGHT:
                    deltaX = x - rightBottom.X;
                    point1.Set(rightBottom.X + deltaX, rightBottom.Y);
                    if (IsInImageBounds(point1) && point1.X - leftTop.X > BUFFER)
                        rightBottom.Offset(deltaX, 0);
                    else
                    {
                        if (point1.X >= rightBound)
                            rightBottom.Set(rightBound, rightBottom.Y);
                        else if (point1.Y >= bottomBound)
                            rightBottom.Set(rightBottom.X, bottomBound);
                    }
                    break;
                case BOTTOM:
                    deltaY = y - rightBottom.Y;
                    point1.Set(rightBottom.X, rightBottom.Y + deltaY);
                    if (IsInImageBounds(point1) && point1.Y - leftTop.Y > BUFFER)
                        rightBottom.Offset(0, deltaY);
                    else
                    {
                        if (point1.Y >= bottomBound)
                            rightBottom.Set(rightBottom.X, bottomBound);
                        else if (point1.X >= rightBound)
                            rightBottom.Set(rightBound, rightBottom.Y);
                    }
                    break;
                // The two axes are tested separately, so a move blocked horizontally can still
                // move the corner vertically.
                case LEFT_TOP:
				
					deltaX = x - leftTop.X;
                    deltaY = y - leftTop.Y;
                    point1.Set(leftTop.X + deltaX, leftTop.Y);
                    point2.Set(leftTop.X, leftTop.Y + deltaY);

                    if (IsInImageBounds(point1) && rightBottom.X - point1.X > BUFFER)
                        leftTop.Offset(deltaX, 0);
                    else if (point1.X <= leftBound)
                        leftTop.Set(leftBound, leftTop.Y);

                    if (IsInImageBounds(point2) && rightBottom.Y - point2.Y > BUFFER)
                        leftTop.Offset(0, deltaY);
                    else if (point2.Y <= topBound)
                        leftTop.Set(leftTop.X, topBound);
				
                    break;
                // This corner has no point of its own: its X lives in leftTop and its Y in
                // rightBottom.
                case LEFT_BOTTOM:
                    deltaX = x - leftBottom.X;
                    deltaY = y - leftBottom.Y;
                    point1.Set(leftBottom.X + deltaX, leftBottom.Y);
                    point2.Set(leftBottom.X, leftBottom.Y + deltaY);

                    if (IsInImageBounds(point1) && rightBottom.X - point1.X > BUFFER)
                        leftTop.Offset(deltaX, 0);
                    else if (point1.X <= leftBound)
                        leftTop.Set(leftBound, leftTop.Y);

                    if (IsInImageBounds(point2) && point2.Y - leftTop.Y > BUFFER)
                        rightBottom.Offset(0, deltaY);
                    else if (point2.Y >= bottomBound)
                        rightBottom.Set(rightBottom.X, bottomBound);
                    break;
                // The mirror of LEFT_BOTTOM: its X lives in rightBottom and its Y in leftTop.
                case RIGHT_TOP:
				
					deltaX = x - rightTop.X;
                    deltaY = y - rightTop.Y;
                    point1.Set(rightTop.X + deltaX, rightTop.Y);
                    point2.Set(rightTop.X, rightTop.Y + deltaY);

                    if (IsInImageBounds(point1) && point1.X - leftTop.X > BUFFER)
                        rightBottom.Offset(deltaX, 0);
                    else if (point1.X >= rightBound)
                        rightBottom.Set(rightBound, rightBottom.Y);

                    if (IsInImageBounds(point2) && rightBottom.Y - point2.Y > BUFFER)
                        leftTop.Offset(0, deltaY);
                    else if (point2.Y <= topBound)
                        leftTop.Set(leftTop.X, topBound);
                    break;
                // Both axes live in rightBottom, and the minimum size is measured against leftTop.
                case RIGHT_BOTTOM:
                    deltaX = x - rightBottom.X;
                    deltaY = y - rightBottom.Y;
                    point1.Set(rightBottom.X + deltaX, rightBottom.Y);
                    point2.Set(rightBottom.X, rightBottom.Y + deltaY);

                    if (IsInImageBounds(point1) && point1.X - leftTop.X > BUFFER)
                        rightBottom.Offset(deltaX, 0);
                    else if (point1.X >= rightBound)
                        rightBottom.Set(rightBound, rightBottom.Y);

                    if (IsInImageBounds(point2) && point2.Y - leftTop.Y > BUFFER)
                        rightBottom.Offset(0, deltaY);
                    else if (point2.Y >= bottomBound)
                        rightBottom.Set(rightBottom.X, bottomBound);
                    break;
                // Each axis moves both corners together only if both shifted corners stay in
                // bounds, so the size never changes; a blocked axis is not moved and not pinned.
                // Example: leftTop (100,100), rightBottom (300,200), previous (150,150) and a
                // touch at (160,140) give a delta of (10,-10) and, if in bounds, corners at
                // (110,90) and (310,190).
                case DRAG:
                    deltaX = x - previous.X;
                    deltaY = y - previous.Y;
                    point1.Set(leftTop.X + deltaX, leftTop.Y);
                    point2.Set(rightBottom.X + deltaX, rightBottom.Y);
                    point3.Set(leftTop.X, leftTop.Y + deltaY);
                    point4.Set(rightBottom.X, rightBottom.Y + deltaY);

                    if (IsInImageBounds(point1) && IsInImageBounds(point2))
                    {
                        leftTop.Offset(deltaX, 0);
                        rightBottom.Offset(deltaX, 0);
                    }
                    if (IsInImageBounds(point3) && IsInImageBounds(point4))
                    {
                        leftTop.Offset(0, deltaY);
                        rightBottom.Offset(0, deltaY);
                    }

                    break;
                // Returns before SetPoints, so nothing is recomputed.
                case NONE:
                    return;
            }
            SetPoints();
        }
        /// <summary>
        /// An inclusive test against the inset image area; a point exactly on a bound counts as
        /// inside.
        /// </summary>
        private bool IsInImageBounds(PointF point)
        {
            if ((point.X >= leftBound && point.X <= rightBound && point.Y >= topBound && point.Y <= bottomBound) != true)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Works in _bitmap coordinates, where a view point (x, y) sits at (x + leftBound, y +
        /// topBound). The held corner is scaled by zoomfactor, then PREVIEW_RADIUS / 2 is
        /// subtracted for a left or top side and 3 × PREVIEW_RADIUS / 2 for a right or bottom side.
        /// Example: with zoomfactor 1, PREVIEW_RADIUS 100, leftBound 40 and topBound 60, a LEFT_TOP
        /// corner at (150,200) gives (140,210), which the negated PostTranslate moves to (50,50).
        /// Edge handles leave translatePoint unchanged.
        /// </summary>
        private void SetTranslatePoint()
        {
            switch (affectedDragHandle)
            {
                case LEFT_TOP:
                    translatePoint.X = (int)((leftTop.X + leftBound) * zoomfactor) - PREVIEW_RADIUS / 2;
                    translatePoint.Y = (int)((leftTop.Y + topBound) * zoomfactor - PREVIEW_RADIUS / 2);
                    break;
                case RIGHT_TOP:
                    translatePoint.X = (int)((rightBottom.X + leftBound) * zoomfactor) - 3 * PREVIEW_RADIUS / 2;
                    translatePoint.Y = (int)((leftTop.Y + topBound) * zoomfactor) - PREVIEW_RADIUS / 2;
                    break;
                case RIGHT_BOTTOM:
                    translatePoint.X = (int)((rightBottom.X + leftBound) * zoomfactor) - 3 * PREVIEW_RADIUS / 2;
                    translatePoint.Y = (int)((rightBottom.Y + topBound) * zoomfactor) - 3 * PREVIEW_RADIUS / 2;
                    break;
                case LEFT_BOTTOM:
                    translatePoint.X = (int)((leftTop.X + leftBound) * zoomfactor) - PREVIEW_RADIUS / 2;
                    translatePoint.Y = (int)((rightBottom.Y + topBound) * zoomfactor) - 3 * PREVIEW_RADIUS / 2;
                    break;
            }
            // When the touch lies in the top-left 220 × 220 pixel area, translatePoint.Y drops by
            // the snapshot height minus 2 × PREVIEW_RADIUS.
            if (isTouchCircle())
            {
                translatePoint.Y -= (float)bitmapCopy.Height;
                translatePoint.Y += 2 * (float)PREVIEW_RADIUS;
            }
        }

        /// <summary>
        /// Tests a square of ±BUFFER around each handle in a fixed order: the four corners, then
        /// the four edge midpoints, then the strict interior for DRAG. When a small rectangle makes
        /// hit areas overlap, the first match wins, so corners take precedence. Example: with
        /// leftTop (100,100) and BUFFER 30, a touch at (125,90) returns LEFT_TOP.
        /// </summary>
        private int GetAffectedDragHandle(float x, float y)
        {

            if (x >= leftTop.X - BUFFER && x <= leftTop.X + BUFFER
                    && y >= leftTop.Y - BUFFER && y <= leftTop.Y + BUFFER)
                return LEFT_TOP;

            if (x >= rightTop.X - BUFFER && x <= rightTop.X + BUFFER
                    && y >= rightTop.Y - BUFFER && y <= rightTop.Y + BUFFER)
                return RIGHT_TOP;

            if (x >= leftBottom.X - BUFFER && x <= leftBottom.X + BUFFER
                    && y >= leftBottom.Y - BUFFER && y <= leftBottom.Y + BUFFER)
                return LEFT_BOTTOM;

            if (x >= rightBottom.X - BUFFER && x <= rightBottom.X + BUFFER
                    && y >= rightBottom.Y - BUFFER && y <= rightBottom.Y + BUFFER)
                return RIGHT_BOTTOM;

            if (x >= left.X - BUFFER && x <= left.X + BUFFER
                    && y >= left.Y - BUFFER && y <= left.Y + BUFFER)
                return LEFT;

            if (x >= top.X - BUFFER && x <= top.X + BUFFER
                    && y >= top.Y - BUFFER && y <= top.Y + BUFFER)
                return TOP;

            if (x >= right.X - BUFFER && x <= right.X + BUFFER
                    && y >= right.Y - BUFFER && y <= right.Y + BUFFER)
                return RIGHT;

            if (x >= bottom.X - BUFFER && x <= bottom.X + BUFFER
                    && y >= bottom.Y - BUFFER && y <= bottom.Y + BUFFER)
                return BOTTOM;

            if (x > leftTop.X && x < rightBottom.X && y > leftTop.Y && y < rightBottom.Y)
                return DRAG;

            return NONE;
        }

        /// <summary>
        /// Besides drawing, this reloads all four corners from CropRectDisplay and calls
        /// ResetPoints, which also refreshes the bounds. Only the four edge midpoints get circles.
        /// Assigning Flags makes AntiAlias replace any other flag on the shared paint.
        /// </summary>
        private void DrawDragHandlerCircle(Canvas canvas, Paint paint)
        {
            paint.Color = utility.GetColorFromInteger(global::Android.Support.V4.Content.ContextCompat.GetColor(context,
                Resource.Color.accent_color));
            paint.SetStyle(Paint.Style.Fill);
            paint.StrokeWidth = STROKE_WIDTH;
            paint.Flags = PaintFlags.AntiAlias;

            leftTop.X = (float)_viewerVM.CropRectDisplay.dLeft;
            leftTop.Y = (float)_viewerVM.CropRectDisplay.dTop;
            leftBottom.X = (float)_viewerVM.CropRectDisplay.dLeft;
            leftBottom.Y = (float)_viewerVM.CropRectDisplay.dBottom;
            rightBottom.X = (float)_viewerVM.CropRectDisplay.dRight;
            rightBottom.Y = (float)_viewerVM.CropRectDisplay.dBottom;
            rightTop.X = (float)_viewerVM.CropRectDisplay.dRight;
            rightTop.Y = (float)_viewerVM.CropRectDisplay.dTop;
            ResetPoints();

            canvas.DrawCircle(left.X, left.Y, MiddleCircleRadius, paint);
            canvas.DrawCircle(right.X, right.Y, MiddleCircleRadius, paint);
            canvas.DrawCircle(top.X, top.Y, MiddleCircleRadius, paint);
            canvas.DrawCircle(bottom.X, bottom.Y, MiddleCircleRadius, paint);
        }

        /// <summary>
        /// Compares the last touch with fixed pixel values that do not scale with density.
        /// </summary>
        private bool isTouchCircle()
        {
            if (curX < 220 && curY < 220)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Also publishes the drawn rectangle through getCroppedBitmap, so after each redraw with a
        /// positive size, CropRectDisplay matches the on-screen rectangle.
        /// </summary>
        private void DrawCropRectangle(Canvas canvas, Paint painter)
        {
            painter.SetStyle(Paint.Style.Stroke);
            // Setting Color also sets the paint's alpha, which undoes the alpha of 100 left by
            // DrawGuideLines.
            painter.Color = utility.GetColorFromInteger(global::Android.Support.V4.Content.ContextCompat.GetColor(context,
                Resource.Color.accent_color));
            painter.StrokeWidth = STROKE_WIDTH;
            canvas.DrawRect(leftTop.X, leftTop.Y, rightBottom.X, rightBottom.Y, painter);
            getCroppedBitmap(leftTop.X, leftTop.Y, rightBottom.X, rightBottom.Y);
        }

        private void DrawGuideLines(Canvas canvas, Paint paint)
        {
            paint.Color = utility.GetColorFromInteger(global::Android.Support.V4.Content.ContextCompat.GetColor(context,
                Resource.Color.accent_color));
            paint.SetStyle(Paint.Style.Stroke);
            paint.StrokeWidth = STROKE_WIDTH;
            // Alpha is set after Color because setting Color replaces it; 100 of 255 leaves the
            // lines partly see-through.
            paint.Alpha = 100;

            canvas.DrawLines(points, paint);
        }

        /// <summary>
        /// Returns the rectangle as a RectF and stores it in CropRectDisplay, passing left, top,
        /// width and height; a zero or negative width or height returns null and leaves the view
        /// model as it was.
        /// </summary>
        public RectF getCroppedBitmap(float left, float top, float right, float bottomm)
        {
            RectF curveRect = new RectF(left, top, right, bottomm);

            if (curveRect.Width() <= 0 || curveRect.Height() <= 0)
                return null;

            if (curveRect != null)
            {
                Chimera.ImageProcessing.Rect rect = new Chimera.ImageProcessing.Rect(curveRect.Left, curveRect.Top, curveRect.Width(), curveRect.Height());
                _viewerVM.CropRectDisplay = rect;
            }

            return curveRect;
        }

        /// <summary>
        /// Dims the image outside the crop rectangle with four partly transparent rectangles. Two
        /// strips sit left and right of the rectangle across its height, and two full-width bands
        /// sit above and below it. The image extent is padding plus the ImageMatrix translation,
        /// with 1 pixel added to the scaled size.
        /// </summary>
        private void FillOutsideCropViewRrect(Canvas canvas, Paint paint)
        {
            // ResetOrCancel is a static flag on CropFragment; clearing it here makes the reload
            // happen on one draw only.
            if (CropFragment.ResetOrCancel) {
                CropFragment.ResetOrCancel = false;
                leftTop.X = (float)_viewerVM.CropRectDisplay.dLeft;
                leftTop.Y = (float)_viewerVM.CropRectDisplay.dTop;
                leftBottom.X = (float)_viewerVM.CropRectDisplay.dLeft;
                leftBottom.Y = (float)_viewerVM.CropRectDisplay.dBottom;
                rightBottom.X = (float)_viewerVM.CropRectDisplay.dRight;
                rightBottom.Y = (float)_viewerVM.CropRectDisplay.dBottom;
                rightTop.X = (float)_viewerVM.CropRectDisplay.dRight;
                rightTop.Y = (float)_viewerVM.CropRectDisplay.dTop;
                ResetPoints();
            }

            ImageMatrix.GetValues(floatval);

            var leftCropImg = this.PaddingLeft + floatval[2];
            var topCropImg = this.PaddingTop + floatval[5];
            var rightCropImg = leftCropImg + GetImageScaledWidth() + 1;
            var bottomCropImg = topCropImg + GetImageScaledHeight() + 1;

            paint.SetStyle(Paint.Style.Fill);
            paint.Color = utility.GetColorFromInteger(global::Android.Support.V4.Content.ContextCompat.GetColor(context,
                Resource.Color.outside_cropview_color));
            paint.Alpha = 100;
            paint.StrokeWidth = 0f;
            canvas.DrawRect(leftCropImg, leftTop.Y, leftTop.X, leftBottom.Y, paint);
            canvas.DrawRect(rightTop.X, rightTop.Y, rightCropImg, rightBottom.Y, paint);
            canvas.DrawRect(leftCropImg, topCropImg, rightCropImg, leftTop.Y, paint);
            canvas.DrawRect(leftCropImg, rightBottom.Y, rightCropImg, bottomCropImg, paint);
        }

        /// <summary>
        /// Refreshes the bounds, sets the two stored corners to the rectangle held in
        /// CropRectDisplay, and derives the rest.
        /// </summary>
        private void ResetPoints()
        {
            SetBounds();
            leftTop.Set(_leftBound, _topBound);
            rightBottom.Set(_rightBound, _bottomBound);
            SetPoints();
        }

        /// <summary>
        /// Example: leftTop (100,100) and rightBottom (400,250) give width 300 and height 150, the
        /// left midpoint (100,175), the top midpoint (250,100), vertical lines at x 200 and 300,
        /// and horizontal lines at y 150 and 200.
        /// </summary>
        private void SetPoints()
        {
            var rectWidth = rightBottom.X - leftTop.X;
            var rectHeight = rightBottom.Y - leftTop.Y;

            left.Set(leftTop.X, leftTop.Y + rectHeight / 2);
            leftBottom.Set(leftTop.X, rightBottom.Y);
            rightTop.Set(rightBottom.X, leftTop.Y);
            right.Set(rightBottom.X, leftTop.Y + rectHeight / 2);
            top.Set(leftTop.X + rectWidth / 2, leftTop.Y);
            bottom.Set(leftTop.X + rectWidth / 2, rightBottom.Y);

            points[0] = leftTop.X + rectWidth / 3;
            points[1] = leftTop.Y;
            points[2] = leftTop.X + rectWidth / 3;
            points[3] = rightBottom.Y;

            points[4] = leftTop.X + rectWidth * 2 / 3;
            points[5] = leftTop.Y;
            points[6] = leftTop.X + rectWidth * 2 / 3;
            points[7] = rightBottom.Y;

            points[8] = leftTop.X;
            points[9] = leftTop.Y + rectHeight / 3;
            points[10] = rightBottom.X;
            points[11] = leftTop.Y + rectHeight / 3;

            points[12] = leftTop.X;
            points[13] = leftTop.Y + rectHeight * 2 / 3;
            points[14] = rightBottom.X;
            points[15] = leftTop.Y + rectHeight * 2 / 3;
        }

        private void SetBounds()
        {
            var scale = Resources.DisplayMetrics.Density;
            ImageMatrix.GetValues(floatval);
            // Example: with density 2, no padding, a translation of (30,0) and a scaled width of
            // 600, leftBound is 40 and rightBound is 40 + 600 − 20 = 620.
            leftBound = this.PaddingLeft + floatval[2] + (scale * 5);
            topBound = this.PaddingTop + floatval[5] + (scale * 5);
            rightBound = leftBound + GetImageScaledWidth() - 2 * (scale * 5);
            bottomBound = topBound + GetImageScaledHeight() - 2 * (scale * 5);
            // These mirror the view model rectangle, which ResetPoints copies into the corners.
            _leftBound = (float)_viewerVM.CropRectDisplay.dLeft;
            _topBound = (float)_viewerVM.CropRectDisplay.dTop;
            _rightBound = (float)_viewerVM.CropRectDisplay.dRight;
            _bottomBound = (float)_viewerVM.CropRectDisplay.dBottom;
        }

        private float GetImageScaledHeight()
        {
            ImageMatrix.GetValues(floatval);
            // The intrinsic height times the matrix y scale; with no Drawable, the intrinsic size
            // counts as 1.
            return (Drawable == null ? 1 : Drawable.IntrinsicHeight) * floatval[4];
        }

        private float GetImageScaledWidth()
        {
            ImageMatrix.GetValues(floatval);
            // The same along x, using the matrix x scale.
            return (Drawable == null ? 1 : Drawable.IntrinsicWidth) * floatval[0];
        }

        /// <summary>
        /// The static handle points are allocated anew on every construction, so a new instance
        /// replaces the points any other instance holds. The resource dimensions replace the field
        /// defaults, and BUFFER is truncated to whole pixels.
        /// </summary>
        private void Initialize()
        { 
            utility = Utilities.Instance;
            vmMaster = ViewModelMaster.Instance;
            _viewerVM = ViewerViewModel.Instance;
            leftTop = new PointF();
            leftBottom = new PointF();
            rightTop = new PointF();
            rightBottom = new PointF();
            left = new PointF();
            right = new PointF();
            top = new PointF();
            bottom = new PointF();
            previous = new PointF();
            point1 = new PointF();
			point2 = new PointF();
            point3 = new PointF();
            point4 = new PointF();

            shaderPaint = new Paint();
            zoomPaint = new Paint();
            zoomMatrix = new Matrix();
            translatePoint = new PointF();
            SetZoomFactor(1f);
            _canvas = new Canvas();
            
			MiddleCircleRadius = Resources.GetDimension(Resource.Dimension.middle_circle_radius);
            STROKE_WIDTH = Resources.GetDimension(Resource.Dimension.stroke_width);
            BUFFER = (int)Resources.GetDimension(Resource.Dimension.buffer);
        }

        private void SetZoomFactor(float f)
        {
            zoomfactor = f;
        }

        /// <summary>
        /// Makes the next OnDraw call ResetPoints, which reloads the bounds and corners before
        /// drawing.
        /// </summary>
        public void resetInitial()
        {
            initial = true;
        }
    }
}
