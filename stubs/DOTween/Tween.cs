// Stand-in for DOTween (DG.Tweening): Tween, Tweener, Sequence, DOTween, DOVirtual and the chained settings/controls.
// Choices where the scripts let a behaviour go either way (kept throughout this folder):
// - Tweens play on creation and tick once a frame in Host.Frame, after Update, coroutines and Invokes, before
//   LateUpdate, on scaled time. DOVirtual.DelayedCall ignores timeScale unless told otherwise. A tween made during
//   the tween pass itself (say in an OnComplete) ticks first on the next frame.
// - A tween reads its start value on its first tick after its delay; a Sequence's segment when the Sequence
//   reaches it. Loops replay those values (Incremental moves them on by one change a loop).
// - SetDelay waits only before the first loop. IsPlaying() is true while the delay is waited out, false when
//   paused, complete or killed. IsActive() stays true until the tween is killed; completion kills it.
// - Tweeners ease OutQuad unless SetEase says otherwise (Unset too); Sequences and DOLocalJump ease Linear.
//   A Sequence's ease bends its timeline, kept within 0..duration.
// - Yoyo plays the same eased loop backward. On a Sequence, Incremental plays as Restart, and a backward (Yoyo)
//   pass fires no callbacks. A segment with endless loops takes one loop's room in a Sequence.
// - OnWaypointChange(i) reports the last waypoint at or behind the mover, i indexing the array given to DOPath;
//   the path starts at the current position, so a first waypoint there reports 0 on the first tick; a tick that
//   passes several waypoints reports the last.
// - Complete and Kill(true) on an endless loop stop at the end of the current loop, and fire OnComplete.
// - A tween whose target object has been destroyed is killed silently on its next tick.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        const float Eps = 1e-4f;

        internal object target;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool unscaled, nested, paused, killed, started, completed, mute;
        internal TweenCallback onComplete;
        internal float time; // played time, delay included
        int loop;            // loops finished

        protected Tween(object target, float duration, Ease ease)
        {
            this.target = target;
            this.duration = duration;
            this.ease = ease;
            DOTween.active.Add(this);
        }

        /// <summary>Room the tween takes in a Sequence.</summary>
        internal float Span => delay + duration * Math.Max(loops, 1);

        protected abstract void Startup();
        protected abstract void Apply(float position, int loopIndex);
        protected virtual void LoopEnded() { }

        /// <summary>Eased share of the loop at this position; a Yoyo loop with an odd index runs backward.</summary>
        protected float Eased(float position, int loopIndex)
        {
            float f = duration > 0f ? Mathf.Clamp01(position / duration) : 1f;
            if (loopType == LoopType.Yoyo && (loopIndex & 1) == 1) f = 1f - f;
            return EaseCurve.Evaluate(ease, f);
        }

        internal void Advance(float dt)
        {
            if (target is UnityEngine.Object o && o == null) { killed = true; return; }
            if (!paused) Goto(time + dt, false);
            if (completed) killed = true;
        }

        /// <summary>Puts the tween at played time t, running loop ends and callbacks it passes on the way.</summary>
        internal void Goto(float t, bool silent)
        {
            if (killed) return;
            time = t;
            mute = silent;
            if (t < delay) return;
            if (!started) { started = true; Startup(); }
            float p = t - delay;
            bool endless = loops < 0;
            float full = endless ? float.MaxValue : duration * loops;
            if (completed) { if (p >= full - Eps) return; completed = false; }
            bool end = duration <= 0f || p >= full - Eps;
            int at = end ? (endless ? loop : loops - 1) : (int)((p + Eps) / duration);
            if (at < loop) loop = at;
            while (loop < at) { Apply(duration, loop); LoopEnded(); loop++; }
            if (end) { Finish(); return; }
            Apply(Math.Max(0f, p - loop * duration), loop);
        }

        void Finish()
        {
            Apply(duration, loop);
            completed = true;
            if (!mute) onComplete?.Invoke();
        }

        /// <summary>Back to the start of the timeline, keeping the start values read (a Sequence's next loop).</summary>
        internal void Rewind() { time = 0f; loop = 0; completed = false; }

        internal void Complete()
        {
            if (killed || completed) return;
            if (loops >= 0) { Goto(delay + duration * loops, false); return; }
            Goto(Math.Max(time, delay), false);
            if (!completed) Finish();
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Complete();
            killed = true;
        }

        public bool IsActive() => !killed;

        public bool IsPlaying() => !killed && !paused && !completed;

        /// <summary>Holds a coroutine until the tween completes or is killed.</summary>
        public YieldInstruction WaitForCompletion() => new TweenWait(this);

        class TweenWait : YieldInstruction, IWait
        {
            readonly Tween tween;
            public TweenWait(Tween tween) { this.tween = tween; }
            public bool KeepWaiting => !tween.killed && !tween.completed;
        }
    }

    /// <summary>Tweens one value: setup reads the start value and returns what writes (eased share, loops added).</summary>
    public class Tweener : Tween
    {
        readonly Func<Action<float, int>> setup;
        Action<float, int> write;
        int waypoint = -1;
        internal TweenCallback<int> onWaypointChange;

        internal Tweener(object target, float duration, Func<Action<float, int>> setup, Ease ease = Ease.OutQuad)
            : base(target, duration, ease)
        {
            this.setup = setup;
        }

        protected override void Startup() => write = setup();

        protected override void Apply(float position, int loopIndex)
            => write(Eased(position, loopIndex), loopType == LoopType.Incremental ? loopIndex : 0);

        internal void ReachWaypoint(int index)
        {
            if (index == waypoint) return;
            waypoint = index;
            if (!mute) onWaypointChange?.Invoke(index);
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastAt;

        internal Sequence() : base(null, 0f, Ease.Linear) { }

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Join(Tween t) => Insert(lastAt, t);

        Sequence Insert(float at, Tween t)
        {
            t.nested = true;
            items.Add((at, t));
            lastAt = at;
            duration = Math.Max(duration, at + t.Span);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            var call = new Tweener(null, 0f, () => (e, k) => { }) { nested = true, onComplete = callback };
            items.Add((duration, call));
            return this;
        }

        protected override void Startup() { }

        protected override void Apply(float position, int loopIndex)
        {
            float at = Mathf.Clamp(Eased(position, loopIndex) * duration, 0f, duration);
            if (loopType == LoopType.Yoyo && (loopIndex & 1) == 1)
            {
                for (int i = items.Count - 1; i >= 0; i--)
                    if (items[i].tween.started) items[i].tween.Goto(Math.Max(0f, at - items[i].at), true);
                return;
            }
            for (int i = 0; i < items.Count; i++)
                if (at >= items[i].at) items[i].tween.Goto(at - items[i].at, mute);
        }

        protected override void LoopEnded()
        {
            if (loopType == LoopType.Yoyo) return;
            foreach (var item in items) item.tween.Rewind();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            Host.Tick += () => Tick(Time.deltaTime, Time.unscaledDeltaTime);
        }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new Tweener(null, duration, () =>
            {
                float s = getter();
                return (e, k) => setter(s + (endValue - s) * (e + k));
            });

        public static int KillAll(bool complete = false) => Kill(null, complete);

        /// <summary>Kills the playing tweens made on or set to this target (all of them for null).</summary>
        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || t.nested || (target != null && !ReferenceEquals(t.target, target))) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }

        /// <summary>The tween pass of Host.Frame (its Tick hook, set once any tween exists).</summary>
        static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in active.ToArray())
                if (!t.killed && !t.nested) t.Advance(t.unscaled ? unscaledDeltaTime : deltaTime);
            active.RemoveAll(t => t.killed || t.nested);
        }

        internal static void Clear()
        {
            foreach (Tween t in active) t.killed = true;
            active.Clear();
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence s = new Sequence().AppendInterval(delay);
            s.onComplete = callback;
            s.unscaled = ignoreTimeScale;
            return s;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : Math.Max(loops, -1);
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tweener
        {
            t.onWaypointChange = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween { t.paused = false; return t; }

        public static T Pause<T>(this T t) where T : Tween { t.paused = true; return t; }
    }
}
