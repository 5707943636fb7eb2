// Stand-in for DOTween (DG.Tweening): tweens, sequences, eases and their settings, run by the engine's frame loop.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    // The eases the game uses; OutQuad is the default of a tweener, Linear of a sequence.
    public enum Ease { Linear, InSine, OutSine, OutQuad, InExpo, OutBack }

    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal float duration, delay, time;
        internal int loops = 1, loopsDone;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal object target;
        internal Sequence parent;
        internal bool started, complete, killed;

        // Time from the tween's start (delay included) to its end, one loop when endless.
        internal float Full => delay + duration * Math.Max(loops, 1);

        public void Kill() { killed = true; }

        // Captures the start values; runs once, when the delay has passed.
        internal virtual void Startup() { }
        // Shows the tween at pos seconds into one loop (0..duration).
        internal abstract void Render(float pos);
        // Back to the start of a loop.
        internal virtual void Rewind() { loopsDone = 0; complete = false; }

        // Moves the tween to t seconds after its start; false once it has ended.
        internal bool Seek(float t)
        {
            if (killed || complete) return false;
            if (t < delay) return true;
            if (!started) { started = true; Startup(); }
            float p = t - delay;
            int lp = duration > 0 ? loops : 1;
            int loop = duration > 0 ? (int)(p / duration) : 1;
            bool done = lp >= 0 && loop >= lp;
            if (done) loop = lp;
            while (loopsDone < loop && !killed)
            {
                Render(duration);
                if (++loopsDone < loop || !done) { int d = loopsDone; Rewind(); loopsDone = d; }
            }
            if (killed) return false;
            if (done) { complete = true; onComplete?.Invoke(); return false; }
            Render(p - loop * duration);
            return true;
        }

        internal static float Evaluate(Ease e, float t)
        {
            const float c = 1.70158f;
            switch (e)
            {
                case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
                case Ease.OutBack: t -= 1f; return 1f + t * t * ((c + 1f) * t + c);
                default: return t;
            }
        }
    }

    // A tween of one value: setup captures the start value and returns what shows the eased fraction.
    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target; this.duration = duration; this.setup = setup;
        }

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        internal override void Startup() { if (!TargetGone) apply = setup(); }

        internal override void Render(float pos)
        {
            if (apply == null || TargetGone) return;
            apply(Evaluate(ease, duration > 0 ? Math.Clamp(pos / duration, 0f, 1f) : 1f));
        }

        internal override void Rewind()
        {
            if (started && !killed) Render(0f);
            base.Rewind();
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            t.parent = this;
            items.Add((atPosition, t));
            duration = Math.Max(duration, atPosition + t.Full);
            return this;
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback) =>
            Insert(atPosition, new Callback { onComplete = callback });

        internal override void Render(float pos)
        {
            float sp = duration > 0 ? Evaluate(ease, Math.Clamp(pos / duration, 0f, 1f)) * duration : 0f;
            foreach (var (at, t) in items.ToArray())
                if (!killed && sp >= at) t.Seek(sp - at);
        }

        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var t = items[i].tween;
                if (t.started) t.Rewind();
            }
            base.Rewind();
        }

        // A callback placed on the timeline: a tween of no length whose completion is the call.
        class Callback : Tween
        {
            internal override void Render(float pos) { }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        static DOTween()
        {
            UnityEngine.Engine.OnUpdate += Update;
            UnityEngine.Engine.OnReset += running.Clear;
        }

        internal static T Add<T>(T t) where T : Tween { running.Add(t); return t; }

        public static Sequence Sequence() => Add(new Sequence());

        // Kills the running tweens of that target; returns how many.
        public static int Kill(object target)
        {
            int n = 0;
            foreach (var t in running)
                if (!t.killed && t.parent == null && Equals(t.target, target)) { t.killed = true; n++; }
            return n;
        }

        static void Update()
        {
            float dt = UnityEngine.Time.deltaTime;
            foreach (var t in running.ToArray())
            {
                if (t.parent != null) continue;
                if (t is Tweener w && w.TargetGone) t.killed = true;
                else { t.time += dt; t.Seek(t.time); }
            }
            running.RemoveAll(t => t.parent != null || t.killed || t.complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        // loops -1 repeats forever; every loop restarts from the start values.
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
