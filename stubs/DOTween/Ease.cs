// Stand-in for DOTween (DG.Tweening): the Ease enum and its curves (any member can be picked in the inspector).
// Each family is written as its In curve; Out is In mirrored, InOut is In on the first half and Out on the second.
// Back overshoots by 1.70158 (InOutBack by 1.70158 x 1.525, as DOTween scales it); Elastic swings past both ends;
// Bounce settles in four hops. Flash is this stand-in's own curve: the value blinks between start (0) and end (1)
// twice, ending at end; In/Out/InOut bunch the blinks toward the end, the start or both ends.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash
    }

    internal static class EaseCurve
    {
        /// <summary>Eased share for a share t of the duration (0..1).</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Linear) return t;
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            if (ease >= Ease.Flash)
            {
                float w = ease == Ease.Flash ? t : Evaluate(ease - Ease.InFlash + Ease.InQuad, t);
                return w >= 1f || ((int)(w * 4f) & 1) == 1 ? 1f : 0f;
            }
            int n = ease - Ease.InSine, family = n / 3;
            switch (n % 3)
            {
                case 0: return In(family, t);
                case 1: return 1f - In(family, 1f - t);
                default:
                    const float s = 1.70158f * 1.525f;
                    return t < 0.5f ? In(family, 2f * t, s) / 2f : 1f - In(family, 2f - 2f * t, s) / 2f;
            }
        }

        static float In(int family, float t, float overshoot = 1.70158f)
        {
            switch (family)
            {
                case 0: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case 1: case 2: case 3: case 4: return Mathf.Pow(t, family + 1);
                case 5: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
                case 6: return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
                case 7: return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((10f * t - 10.75f) * 2f * Mathf.PI / 3f);
                case 8: return t * t * ((overshoot + 1f) * t - overshoot);
                default: return 1f - OutBounce(1f - t);
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
