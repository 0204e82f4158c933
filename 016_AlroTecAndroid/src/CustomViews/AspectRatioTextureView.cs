/*
 * Sizes a TextureView to a width-to-height ratio set at run time. SetAspectRatio stores the ratio
 * and requests layout, and OnMeasure then scales the ratio to cover the space the parent offers;
 * with no ratio set, the view takes that space as offered.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AlroTec.Android.CustomViews
{
    public class AspectRatioTextureView : TextureView
    {
        int ratioWidth;
        int ratioHeight;

        public AspectRatioTextureView(Context context) : base(context)
        {
        }

        public AspectRatioTextureView(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }

        public AspectRatioTextureView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {

        }

        /// <summary>
        /// Both parts must be above zero or an exception is thrown; RequestLayout makes OnMeasure
        /// run again with the new ratio.
        /// </summary>
        public void SetAspectRatio(int width, int height)
        {
            if (width <= 0 || height <= 0) throw new Exception("Size cannot be negative.");
            ratioHeight = height;
            ratioWidth = width;
            RequestLayout();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            // The locals are crossed: width holds the height spec's size and height the width
            // spec's size, so SetMeasuredDimension(height, width) below reports the specs
            // unchanged.
            int width = MeasureSpec.GetSize(heightMeasureSpec);
            int height = MeasureSpec.GetSize(widthMeasureSpec);

            if (ratioWidth == 0 || ratioHeight == 0)
            {
                SetMeasuredDimension(height, width);
            }
            else
            {
                float widthRatio = ((float)height) / ((float)ratioWidth);
                float heightRatio = ((float)width) / ((float)ratioHeight);
                // The larger scale wins, so both sides reach at least the offered size: 1080x1920
                // offered with ratio 3:4 gives scales 360 and 480, and the view measures
                // 1440x1920.
                float ratioTracker = (widthRatio > heightRatio) ? widthRatio : heightRatio;
                SetMeasuredDimension((int)(ratioWidth * ratioTracker), (int)(ratioHeight * ratioTracker));
            }
        }
    }
}
