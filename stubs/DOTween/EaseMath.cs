// Stand-in for DOTween (Demigiant DG.Tweening): the easing equations.
using System;

namespace DG.Tweening
{
    /// <summary>Computes the standard easing curves: each family's In curve, with Out and InOut derived from it.</summary>
    internal static class EaseMath
    {
        public static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset)
            {
                ease = Ease.OutQuad;
            }
            if (ease == Ease.Linear)
            {
                return t;
            }
            int family = ((int)ease - 2) / 3;
            switch (((int)ease - 2) % 3)
            {
                case 0:
                    return In(family, t);
                case 1:
                    return 1f - In(family, 1f - t);
                default:
                    // InOut halves and mirrors the In curve with the same fixed constants.
                    // InOutBack and InOutElastic therefore keep the In overshoot and period,
                    // whereas DOTween scales them by 1.525 and 1.5 for InOut.
                    return t < 0.5f ? In(family, t * 2f) / 2f : 1f - In(family, 2f - t * 2f) / 2f;
            }
        }

        private static float In(int family, float t)
        {
            switch (family)
            {
                case 0:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1:
                    return t * t;
                case 2:
                    return t * t * t;
                case 3:
                    return t * t * t * t;
                case 4:
                    return t * t * t * t * t;
                case 5:
                    return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case 6:
                    return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case 7:
                    if (t <= 0f || t >= 1f)
                    {
                        return t <= 0f ? 0f : 1f;
                    }
                    const float period = 0.3f;
                    return -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - period / 4) * 2 * Math.PI / period));
                case 8:
                    const float s = 1.70158f;
                    return t * t * ((s + 1) * t - s);
                default:
                    return 1f - OutBounce(1f - t);
            }
        }

        private static float OutBounce(float t)
        {
            if (t < 1f / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
