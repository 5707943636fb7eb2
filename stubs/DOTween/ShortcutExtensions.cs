// Stand-in for DOTween (DG.Tweening): the DO* shortcuts on transforms and UI/sprite colours, and DOVirtual.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Make(object target, float duration, Func<Action<float>> setup) =>
            DOTween.Add(new Tweener(target, duration, setup));

        static float Lerp(float a, float b, float k) => a + (b - a) * k;
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) => new Vector3(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k));
        static Color Lerp(Color a, Color b, float k) => new Color(Lerp(a.r, b.r, k), Lerp(a.g, b.g, k), Lerp(a.b, b.b, k), Lerp(a.a, b.a, k));

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            Make(t, duration, () => { var a = t.position; return k => t.position = Lerp(a, endValue, k); });

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            Make(t, duration, () => { float a = t.position.y; return k => { var p = t.position; p.y = Lerp(a, endValue, k); t.position = p; }; });

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Make(t, duration, () => { var a = t.localPosition; return k => t.localPosition = Lerp(a, endValue, k); });

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            Make(t, duration, () => { float a = t.localPosition.y; return k => { var p = t.localPosition; p.y = Lerp(a, endValue, k); t.localPosition = p; }; });

        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration) =>
            Make(t, duration, () => { float a = t.localPosition.z; return k => { var p = t.localPosition; p.z = Lerp(a, endValue, k); t.localPosition = p; }; });

        // Fast turns each axis the short way (at most 180 degrees); FastBeyond360 goes the whole way to endValue.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Make(t, duration, () =>
            {
                var a = t.eulerAngles;
                var b = endValue;
                // Any mode other than Fast tweens the Euler angles straight to endValue as
                // absolute values; DOTween's LocalAxisAdd and WorldAxisAdd modes instead add
                // endValue to the current rotation.
                if (mode == RotateMode.Fast)
                    b = new Vector3(a.x + Short(b.x - a.x), a.y + Short(b.y - a.y), a.z + Short(b.z - a.z));
                return k => t.eulerAngles = Lerp(a, b, k);
            });

        static float Short(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            else if (d < -180f) d += 360f;
            return d;
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Make(t, duration, () => { var a = t.localScale; return k => t.localScale = Lerp(a, endValue, k); });

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            Make(t, duration, () => { float a = t.localScale.y; return k => { var s = t.localScale; s.y = Lerp(a, endValue, k); t.localScale = s; }; });

        // Jumps around the start position within +-strength per axis, calming down, and ends on the start.
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength) =>
            Make(t, duration, () =>
            {
                var a = t.position;
                int n = Math.Max(2, (int)Math.Round(duration * 10f));
                // DOTween draws new random offsets for each shake, but here the seed is the point
                // count, so every shake of the same duration follows the same path.
                var rnd = new System.Random(n); // seeded: a run repeats exactly
                var offs = new Vector3[n + 1];
                for (int i = 0; i < n; i++)
                {
                    float f = 1f - (float)i / n;
                    offs[i] = new Vector3(Rand(rnd, strength.x * f), Rand(rnd, strength.y * f), Rand(rnd, strength.z * f));
                }
                offs[0] = offs[n] = new Vector3(0f, 0f, 0f);
                return k =>
                {
                    float x = Math.Clamp(k, 0f, 1f) * n;
                    int i = Math.Min((int)x, n - 1);
                    var o = Lerp(offs[i], offs[i + 1], x - i);
                    t.position = new Vector3(a.x + o.x, a.y + o.y, a.z + o.z);
                };
            }).SetEase(Ease.Linear);

        static float Rand(System.Random r, float s) => ((float)r.NextDouble() * 2f - 1f) * s;

        static Tweener Fade(object target, float endValue, float duration, Func<Color> get, Action<Color> set) =>
            Make(target, duration, () => { float a = get().a; return k => { var c = get(); c.a = Lerp(a, endValue, k); set(c); }; });

        public static Tweener DOFade(this Image t, float endValue, float duration) => Fade(t, endValue, duration, () => t.color, c => t.color = c);
        public static Tweener DOFade(this Text t, float endValue, float duration) => Fade(t, endValue, duration, () => t.color, c => t.color = c);
        public static Tweener DOFade(this SpriteRenderer t, float endValue, float duration) => Fade(t, endValue, duration, () => t.color, c => t.color = c);

        public static Tweener DOColor(this Image t, Color endValue, float duration) =>
            Make(t, duration, () => { var a = t.color; return k => t.color = Lerp(a, endValue, k); });
    }

    public static class DOVirtual
    {
        // Calls onVirtualUpdate each frame with the value between from and to.
        public static Tweener Vector2(UnityEngine.Vector2 from, UnityEngine.Vector2 to, float duration, TweenCallback<UnityEngine.Vector2> onVirtualUpdate) =>
            DOTween.Add(new Tweener(null, duration, () => k =>
                onVirtualUpdate(new UnityEngine.Vector2(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k))));
    }
}
