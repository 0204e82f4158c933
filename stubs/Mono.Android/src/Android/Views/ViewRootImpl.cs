// Stand-in for the Android platform: a window's view root (android.view.ViewRootImpl). It is the parent of the
// window's top view: a RequestLayout anywhere in the tree schedules one traversal on the UI looper, which measures
// the views (each child by its layout params within its parent's size), lays them out at the display size, and
// then tells the tree's global layout and pre-draw listeners. An Invalidate schedules one too: after any layout,
// each invalidated view that is still shown draws (OnDraw with a canvas that renders nothing).
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Views
{
    public sealed class ViewRootImpl : Java.Lang.Object, IViewParent
    {
        readonly View _top;
        bool _scheduled, _layoutRequested;
        readonly List<View> _invalid = new List<View>();

        ViewRootImpl(View top)
        {
            _top = top;
        }

        /// <summary>Makes root the top view of a window (it gets a view root as its parent) and schedules its first layout.</summary>
        internal static void Attach(View top)
        {
            if (top == null || top.Parent != null)
                return;
            top.Parent = new ViewRootImpl(top);
            top.RequestLayout();
        }

        public IViewParent Parent => null;

        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }

        public void RequestLayout()
        {
            _layoutRequested = true;
            Schedule();
        }

        internal void Invalidate(View view)
        {
            if (!_invalid.Contains(view))
                _invalid.Add(view);
            Schedule();
        }

        void Schedule()
        {
            var looper = Looper.MainLooper;
            if (_scheduled || looper == null)
                return;
            _scheduled = true;
            new Handler(looper).Post(PerformTraversal);
        }

        void PerformTraversal()
        {
            _scheduled = false;
            if (_top.Parent != this)
                return;
            if (_layoutRequested)
            {
                _layoutRequested = false;
                var metrics = Android.App.ActivityThread.Resources.DisplayMetrics;
                int width = View.MeasureSpec.MakeMeasureSpec(metrics.WidthPixels, MeasureSpecMode.Exactly);
                int height = View.MeasureSpec.MakeMeasureSpec(metrics.HeightPixels, MeasureSpecMode.Exactly);
                Measure(_top, width, height);
                _top.Layout(0, 0, _top.MeasuredWidth, _top.MeasuredHeight);
                _top.ViewTreeObserver.DispatchOnGlobalLayout();
            }
            _top.ViewTreeObserver.DispatchOnPreDraw();
            var invalid = _invalid.ToArray();
            _invalid.Clear();
            foreach (var view in invalid)
                if (view.IsShown && view.RootView == _top)
                    view.Draw(new Android.Graphics.Canvas());
        }

        static void Measure(View view, int widthSpec, int heightSpec)
        {
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                {
                    var child = group.GetChildAt(i);
                    if (child.Visibility == ViewStates.Gone)
                        continue;
                    var lp = child.LayoutParameters;
                    Measure(child, ChildSpec(widthSpec, lp?.Width ?? ViewGroup.LayoutParams.MatchParent), ChildSpec(heightSpec, lp?.Height ?? ViewGroup.LayoutParams.WrapContent));
                }
            view.Measure(widthSpec, heightSpec);
        }

        /// <summary>A child's measure spec from its parent's and its layout param (match parent, wrap content or a size).</summary>
        static int ChildSpec(int parentSpec, int size)
        {
            int available = View.MeasureSpec.GetSize(parentSpec);
            if (size >= 0)
                return View.MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly);
            if (size == ViewGroup.LayoutParams.MatchParent && View.MeasureSpec.GetMode(parentSpec) != MeasureSpecMode.Unspecified)
                return View.MeasureSpec.MakeMeasureSpec(available, MeasureSpecMode.Exactly);
            return View.MeasureSpec.MakeMeasureSpec(available, View.MeasureSpec.GetMode(parentSpec) == MeasureSpecMode.Unspecified ? MeasureSpecMode.Unspecified : MeasureSpecMode.AtMost);
        }
    }
}
