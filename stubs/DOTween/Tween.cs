// Stand-in for DOTween's tweens: a value moved over time with an ease, then a completion callback.
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum AxisConstraint
    {
        None = 0,
        X = 2,
        Y = 4,
        Z = 8,
        W = 16
    }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal Ease ease = DOTween.defaultEaseType;
        internal TweenCallback onComplete;
        internal bool started;
        internal bool active = true;

        // Object whose destruction drops the tween.
        internal abstract Object Target { get; }

        // Takes the start value on the tween's first update.
        internal abstract void Begin();

        // Applies the eased progress, 0 to 1.
        internal abstract void Apply(float t);

        // Advances by dt; returns false when the tween is finished or dropped.
        internal bool Advance(float dt)
        {
            if (!active)
                return false;
            if (Target == null)
            {
                active = false;
                return false;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += dt;
            if (elapsed >= duration)
            {
                elapsed = duration;
                Apply(1f);
                active = false;
                onComplete?.Invoke();
                return false;
            }
            Apply(EaseCurve.Evaluate(ease, elapsed / duration));
            return true;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    // Moves a transform's world position to a point.
    internal sealed class MoveTweener : Tweener
    {
        readonly Transform target;
        readonly Vector3 end;
        Vector3 start;

        internal MoveTweener(Transform target, Vector3 end, float duration)
        {
            this.target = target;
            this.end = end;
            this.duration = duration;
        }

        internal override Object Target
        {
            get { return target; }
        }

        internal override void Begin()
        {
            start = target.position;
        }

        internal override void Apply(float t)
        {
            target.position = t >= 1f ? end : start + (end - start) * t;
        }
    }

    // Turns a transform to face a point, fixed when the tween starts.
    internal sealed class LookAtTweener : Tweener
    {
        readonly Transform target;
        readonly Vector3 towards;
        readonly AxisConstraint constraint;
        readonly Vector3 up;
        Quaternion start;
        Quaternion end;

        internal LookAtTweener(Transform target, Vector3 towards, float duration, AxisConstraint constraint, Vector3 up)
        {
            this.target = target;
            this.towards = towards;
            this.duration = duration;
            this.constraint = constraint;
            this.up = up;
        }

        internal override Object Target
        {
            get { return target; }
        }

        internal override void Begin()
        {
            start = target.rotation;
            Vector3 dir = towards - target.position;
            if (dir.sqrMagnitude < 1e-12f)
            {
                end = start;
                return;
            }
            end = Quaternion.LookRotation(dir, up);
            if (constraint == AxisConstraint.X || constraint == AxisConstraint.Y || constraint == AxisConstraint.Z)
            {
                // Only the constrained axis turns; the others keep their start angles.
                Vector3 from = start.eulerAngles;
                Vector3 to = end.eulerAngles;
                if (constraint == AxisConstraint.X)
                    end = Quaternion.Euler(to.x, from.y, from.z);
                else if (constraint == AxisConstraint.Y)
                    end = Quaternion.Euler(from.x, to.y, from.z);
                else
                    end = Quaternion.Euler(from.x, from.y, to.z);
            }
        }

        internal override void Apply(float t)
        {
            target.rotation = t >= 1f ? end : Quaternion.Slerp(start, end, t);
        }
    }
}
