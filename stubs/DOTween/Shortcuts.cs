// Stand-in for DOTween (DG.Tweening): the shortcut tweens on Transform and CanvasGroup, and DOKill by target.
// Rotations: Fast takes the shortest way to the end rotation; FastBeyond360 turns the Euler angles from the start's
// (0..360) to the given ones, going past 360; LocalAxisAdd turns by the given angles about the start's own axes.
// DOPath runs a Catmull-Rom curve from the current position through the waypoints at an even speed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd, and its PathType and AxisConstraint have more
    /// members; these enums hold only the ones named here.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    public enum PathType { CatmullRom }
    public enum AxisConstraint { None }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOMove also takes a snapping flag, which this stub lacks.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
            => new Tweener(t, duration, () =>
            {
                Vector3 s = t.position;
                return (e, k) => t.position = s + (endValue - s) * (e + k);
            });

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
            => new Tweener(t, duration, () =>
            {
                Vector3 s = t.localPosition;
                return (e, k) => t.localPosition = s + (endValue - s) * (e + k);
            });

        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => new Tweener(t, duration, () =>
            {
                Vector3 s = t.localScale;
                return (e, k) => t.localScale = s + (endValue - s) * (e + k);
            });

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(t, endValue, duration, mode, false);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(t, endValue, duration, mode, true);

        static Tweener Rotate(Transform t, Vector3 endValue, float duration, RotateMode mode, bool local)
            => new Tweener(t, duration, () =>
            {
                Quaternion q = local ? t.localRotation : t.rotation;
                Vector3 s = q.eulerAngles;
                Action<Quaternion> set = r => { if (local) t.localRotation = r; else t.rotation = r; };
                if (mode == RotateMode.FastBeyond360)
                    return (e, k) => set(Quaternion.Euler(s + (endValue - s) * (e + k)));
                if (mode == RotateMode.LocalAxisAdd)
                    return (e, k) => set(q * Quaternion.Euler(endValue * (e + k)));
                Quaternion end = Quaternion.Euler(endValue);
                return (e, k) => set(Quaternion.SlerpUnclamped(q, end, e + k));
            });

        public static Tweener DORotateQuaternion(this Transform t, Quaternion endValue, float duration)
            => new Tweener(t, duration, () =>
            {
                Quaternion s = t.rotation;
                return (e, k) => t.rotation = Quaternion.SlerpUnclamped(s, endValue, e + k);
            });

        public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion endValue, float duration)
            => new Tweener(t, duration, () =>
            {
                Quaternion s = t.localRotation;
                return (e, k) => t.localRotation = Quaternion.SlerpUnclamped(s, endValue, e + k);
            });

        /// <summary>Turns to face towards (looked up when the tween starts); None is the only constraint called.</summary>
        public static Tweener DOLookAt(this Transform t, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
            => new Tweener(t, duration, () =>
            {
                Quaternion s = t.rotation;
                Quaternion end = Quaternion.LookRotation(towards - t.position, up ?? Vector3.up);
                return (e, k) => t.rotation = Quaternion.SlerpUnclamped(s, end, e + k);
            });

        /// <summary>Moves to endValue (eased, Linear by default) while making numJumps hops jumpPower high.</summary>
        public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => new Tweener(t, duration, () =>
            {
                Vector3 s = t.localPosition;
                return (e, k) =>
                {
                    // DOTween's DOLocalJump returns a Sequence; this stub does the whole jump in
                    // one Tweener, with each hop a parabola peaking at jumpPower.
                    float hop = e * Math.Max(numJumps, 1);
                    hop -= Mathf.Floor(hop);
                    Vector3 p = s + (endValue - s) * (e + k) + Vector3.up * (jumpPower * 4f * hop * (1f - hop));
                    t.localPosition = snapping ? new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z)) : p;
                };
            }, Ease.Linear);

        /// <summary>
        /// The pathType argument is ignored and every path is Catmull-Rom, sampled at 16 points a
        /// segment; DOTween defaults to PathType.Linear and takes further arguments such as path
        /// mode and resolution.
        /// </summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.CatmullRom)
        {
            Tweener tween = null;
            tween = new Tweener(t, duration, () =>
            {
                var points = new List<Vector3> { t.position };
                points.AddRange(path);
                var line = new List<Vector3> { t.position };
                var length = new List<float> { 0f };
                var waypointAt = new float[path.Length];
                for (int i = 0; i + 1 < points.Count; i++)
                {
                    Vector3 a = points[Math.Max(i - 1, 0)], b = points[i], c = points[i + 1], d = points[Math.Min(i + 2, points.Count - 1)];
                    for (int j = 1; j <= 16; j++)
                    {
                        Vector3 p = CatmullRom(a, b, c, d, j / 16f);
                        length.Add(length[length.Count - 1] + Vector3.Distance(line[line.Count - 1], p));
                        line.Add(p);
                    }
                    waypointAt[i] = length[length.Count - 1];
                }
                float total = length[length.Count - 1];
                Vector3 shift = line[line.Count - 1] - line[0];
                return (e, k) =>
                {
                    if (line.Count < 2) return;
                    float s = Mathf.Clamp01(e) * total;
                    int j = 1;
                    while (j < line.Count - 1 && length[j] < s) j++;
                    float span = length[j] - length[j - 1];
                    Vector3 pos = Vector3.LerpUnclamped(line[j - 1], line[j], span > 0f ? (s - length[j - 1]) / span : 1f);
                    t.position = pos + shift * k;
                    int w = -1;
                    while (w + 1 < waypointAt.Length && waypointAt[w + 1] <= s + 1e-4f) w++;
                    if (w >= 0) tween.ReachWaypoint(w);
                };
            });
            return tween;
        }

        static Vector3 CatmullRom(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float u)
            => 0.5f * (2f * b + (c - a) * u + (2f * a - 5f * b + 4f * c - d) * (u * u) + (3f * b - a - 3f * c + d) * (u * u * u));

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => new Tweener(target, duration, () =>
            {
                float s = target.alpha;
                return (e, k) => target.alpha = s + (endValue - s) * (e + k);
            });

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
