// Stand-in for the Android platform: android.animation.Animator. Nothing is drawn: an animator runs for its
// duration on the UI thread's clock and tells its listeners when it starts, repeats, ends or is cancelled.
using System;
using System.Collections.Generic;

namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
        readonly List<IAnimatorListener> _listeners = new List<IAnimatorListener>();
        int _run;

        public virtual long Duration { get; set; } = 300;
        public virtual long StartDelay { get; set; }
        public bool IsStarted { get; private set; }
        public virtual bool IsRunning => IsStarted;

        public event EventHandler AnimationStart;
        public event EventHandler AnimationEnd;
        public event EventHandler AnimationCancel;

        public virtual Animator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public void AddListener(IAnimatorListener listener) => _listeners.Add(listener);
        public void RemoveListener(IAnimatorListener listener) => _listeners.Remove(listener);
        public void RemoveAllListeners() => _listeners.Clear();

        /// <summary>Starts now; ends after StartDelay + Duration, on the UI thread.</summary>
        public virtual void Start()
        {
            // Listeners hear only start, cancel and end here: OnAnimationRepeat is never called.
            int run = ++_run;
            IsStarted = true;
            foreach (var l in _listeners.ToArray())
                l.OnAnimationStart(this);
            AnimationStart?.Invoke(this, EventArgs.Empty);
            new Android.Views.View(null).PostDelayed(() =>
            {
                if (run == _run && IsStarted)
                    End();
            }, StartDelay + Duration);
        }

        public virtual void Cancel()
        {
            if (!IsStarted) return;
            foreach (var l in _listeners.ToArray())
                l.OnAnimationCancel(this);
            AnimationCancel?.Invoke(this, EventArgs.Empty);
            End();
        }

        public virtual void End()
        {
            if (!IsStarted) return;
            IsStarted = false;
            _run++;
            foreach (var l in _listeners.ToArray())
                l.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        public interface IAnimatorListener
        {
            void OnAnimationCancel(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationRepeat(Animator animation);
            void OnAnimationStart(Animator animation);
        }
    }

    /// <summary>Animates a property of a target (a view's "alpha", "translationX"...) to its last value when it ends.</summary>
    public sealed class ObjectAnimator : Animator
    {
        ObjectAnimator(Java.Lang.Object target, string propertyName, float[] values)
        {
            Target = target;
            PropertyName = propertyName;
            Values = values;
        }

        public Java.Lang.Object Target { get; }
        public string PropertyName { get; }
        public float[] Values { get; }

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values) => new ObjectAnimator(target, propertyName, values);

        /// <summary>
        /// The target's property is set only here, to the last value; Android's ObjectAnimator also
        /// sets the values in between on each frame while it runs.
        /// </summary>
        public override void End()
        {
            if (IsStarted && Values.Length > 0 && Target != null)
            {
                var property = Target.GetType().GetProperty(char.ToUpperInvariant(PropertyName[0]) + PropertyName.Substring(1));
                if (property != null && property.CanWrite && property.PropertyType == typeof(float))
                    property.SetValue(Target, Values[Values.Length - 1]);
            }
            base.End();
        }
    }
}
