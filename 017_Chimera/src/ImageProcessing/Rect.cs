/*
 * Holds a rectangle as double left, top, width and height. The integer properties truncate those
 * doubles, and the right and bottom edges are worked out from position plus size. Only the four
 * doubles are stored, so setting an edge rewrites the size, and Scale and IsEqual work on those
 * same four values.
 */
using System;

namespace Chimera.ImageProcessing
{
    /// <summary>
    /// Rectangle with floating point coordinates and integer accessors.
    /// </summary>
    public class Rect
    {
        public double dLeft;
        public double dTop;
        public double dWidth;
        public double dHeight;

        /// <summary>
        /// Defaults to a 1x1 rectangle at the origin, not an empty one.
        /// </summary>
        public Rect()
        {
            dLeft = 0;
            dTop = 0;
            dWidth = 1;
            dHeight = 1;
        }
        public Rect(Rect r)
        {
            dLeft = r.dLeft;
            dTop = r.dTop;
            dWidth = r.dWidth;
            dHeight = r.dHeight;
        }
        public Rect(int l, int t, int w, int h)
        {
            Left = l;
            Top = t;
            Width = w;
            Height = h;
        }
        /// <summary>
        /// Integer getters cast toward zero, so 2.7 reads as 2 and -1.5 reads as -1.
        /// </summary>
        public int Left
        {
            set { dLeft = value; }
            get { return (int)dLeft; }
        }
        public int Top
        {
            set { dTop = value; }
            get { return (int)dTop; }
        }
        public int Width
        {
            set { dWidth = value; }
            get { return (int)dWidth; }
        }
        public int Height
        {
            set { dHeight = value; }
            get { return (int)dHeight; }
        }
        /// <summary>
        /// Setting Right keeps Left fixed and changes Width: with Left 10, setting Right to 25
        /// gives Width 15. A later change to Left moves the right edge with it, so set Left first.
        /// </summary>
        public int Right
        {
            set { dRight = value; }
            get { return (int)dRight; }
        }
        public int Bottom
        {
            set { dBottom = value; }
            get { return (int)dBottom; }
        }
        public Rect(double x, double y, double w, double h)
        {
            dLeft = x;
            dTop = y;
            dWidth = w;
            dHeight = h;
        }
        public double dRight
        {
            get { return dLeft + dWidth; }
            set { dWidth = value - dLeft; }
        }
        public double dBottom
        {
            set { dHeight = value - dTop; }
            get { return dTop + dHeight; }
        }

        /// <summary>
        /// Scales position as well as size, so the rectangle also moves relative to the origin.
        /// </summary>
        public void Scale(double factor)
        {
            dLeft *= factor;
            dTop *= factor;
            dWidth *= factor;
            dHeight *= factor;
        }

        /// <summary>
        /// Absolute tolerance of 0.001, the same whatever the size of the values.
        /// </summary>
        public bool IsClose(double a, double b)
        {
            return Math.Abs(a - b) < 0.001;
        }

        public bool IsEqual(Rect r)
        {
            return IsClose(dLeft, r.dLeft) && IsClose(dTop, r.dTop) && IsClose(dWidth, r.dWidth) && IsClose(dHeight, r.dHeight);
        }
    }
}
