// Stand-in for DOTween (Demigiant DG.Tweening): shortcut tweens on Unity components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Shortcut tweens on Transform, Material and AudioSource.</summary>
    public static class ShortcutExtensions
    {
        #region Transform

        /// <summary>Moves the world position.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenVector(target, duration, () => target.position, v => target.position = v, endValue, snapping);
        }

        /// <summary>Moves the world x only.</summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFloat(target, duration, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, snapping);
        }

        /// <summary>Moves the world y only.</summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFloat(target, duration, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, snapping);
        }

        /// <summary>Moves the world z only.</summary>
        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFloat(target, duration, () => target.position.z, z => { Vector3 p = target.position; p.z = z; target.position = p; }, endValue, snapping);
        }

        /// <summary>Moves the local position.</summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenVector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, snapping);
        }

        /// <summary>Moves the local y only.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFloat(target, duration, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, snapping);
        }

        /// <summary>Moves the local z only.</summary>
        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFloat(target, duration, () => target.localPosition.z, z => { Vector3 p = target.localPosition; p.z = z; target.localPosition = p; }, endValue, snapping);
        }

        /// <summary>Scales to a vector.</summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenVector(target, duration, () => target.localScale, v => target.localScale = v, endValue, false);
        }

        /// <summary>Scales uniformly.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Rotates the world rotation to the given euler angles.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenEuler(target, duration, () => target.eulerAngles, q => target.rotation = q, endValue, mode);
        }

        /// <summary>Rotates the local rotation to the given euler angles.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenEuler(target, duration, () => target.localEulerAngles, q => target.localRotation = q, endValue, mode);
        }

        /// <summary>Shakes the local position randomly, ending where it started.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                int count = Math.Max(2, (int)(vibrato * duration));
                Vector3[] offsets = new Vector3[count];
                Vector3 dir = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;
                for (int i = 0; i < count - 1; i++)
                {
                    float power = fadeOut ? strength * (count - 1 - i) / (count - 1) : strength;
                    offsets[i] = dir * power;
                    Quaternion turn = Quaternion.Euler(UnityEngine.Random.Range(-randomness, randomness), UnityEngine.Random.Range(-randomness, randomness), UnityEngine.Random.Range(-randomness, randomness));
                    dir = turn * -dir;
                }
                offsets[count - 1] = Vector3.zero;
                return t => target.localPosition = Snap(start + OffsetAt(offsets, t), snapping);
            });
        }

        /// <summary>Punches the scale toward start + punch and springs back to the start.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                int count = Math.Max(2, (int)(vibrato * duration));
                Vector3[] offsets = new Vector3[count];
                for (int i = 0; i < count - 1; i++)
                {
                    float decay = (float)(count - 1 - i) / (count - 1);
                    offsets[i] = i % 2 == 0 ? punch * decay : punch * (-elasticity * decay);
                }
                offsets[count - 1] = Vector3.zero;
                return t => target.localScale = start + OffsetAt(offsets, t);
            });
        }

        /// <summary>Moves the world position along a path that starts at the current position.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathMode and gizmoColor are ignored. With lookAhead set, the target always faces
            // along the path in 3D, whereas DOTween's TopDown2D and Sidescroller2D modes constrain
            // that orientation.
            return PathTween(target, duration, () => target.position, v => target.position = v, path, pathType, resolution);
        }

        /// <summary>Moves the local position along a path that starts at the current local position.</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return PathTween(target, duration, () => target.localPosition, v => target.localPosition = v, path, pathType, resolution);
        }

        #endregion

        #region Material and AudioSource

        /// <summary>Tweens a named float of the material.</summary>
        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            // There is no check that the material has the property, so GetFloat and SetFloat run
            // with the name as given. DOTween instead logs that the property is missing and
            // returns null.
            return TweenFloat(target, duration, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, false);
        }

        /// <summary>Fades the volume.</summary>
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            // endValue is not clamped here, so a value outside 0..1 is passed to the volume setter
            // as is. DOTween clamps the end volume to 0..1 first.
            return TweenFloat(target, duration, () => target.volume, v => target.volume = v, endValue, false);
        }

        #endregion

        #region Helpers

        internal static Tweener TweenFloat(object target, float duration, Func<float> getter, Action<float> setter, float endValue, bool snapping)
        {
            return new Tweener(target, duration, () =>
            {
                float start = getter();
                return t =>
                {
                    float v = start + (endValue - start) * t;
                    setter(snapping ? (float)Math.Round(v) : v);
                };
            });
        }

        internal static Tweener TweenVector(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, bool snapping)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = getter();
                return t => setter(Snap(start + (endValue - start) * t, snapping));
            });
        }

        internal static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        private static Tweener TweenEuler(Transform target, float duration, Func<Vector3> getter, Action<Quaternion> setter, Vector3 endValue, RotateMode mode)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = getter();
                Vector3 end = endValue;
                if (mode == RotateMode.Fast)
                {
                    // The shortest way on each axis.
                    end = new Vector3(start.x + ShortestAngle(start.x, end.x), start.y + ShortestAngle(start.y, end.y), start.z + ShortestAngle(start.z, end.z));
                }
                else if (mode != RotateMode.FastBeyond360)
                {
                    // WorldAxisAdd and LocalAxisAdd both add the angles to the start euler angles
                    // and blend in euler space. DOTween instead rotates by them about the world or
                    // local axes, which can end at a different orientation when more than one axis
                    // turns. For example, a start of (0, 90, 0) plus (90, 0, 0) gives Euler(90,
                    // 90, 0) here.
                    end = start + endValue;
                }
                return t => setter(Quaternion.Euler(start + (end - start) * t));
            });
        }

        private static Tweener PathTween(Transform target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3[] path, PathType pathType, int resolution)
        {
            Tweener tweener = null;
            tweener = new Tweener(target, duration, () =>
            {
                Vector3[] points = new Vector3[path.Length + 1];
                points[0] = getter();
                Array.Copy(path, 0, points, 1, path.Length);
                tweener.path = new PathData(points, pathType, resolution);
                return t =>
                {
                    Vector3 at = tweener.path.Evaluate(t);
                    setter(at);
                    if (tweener.lookAhead > 0f)
                    {
                        Vector3 dir = tweener.path.Evaluate(Math.Min(1f, t + tweener.lookAhead)) - at;
                        if (dir.sqrMagnitude > 1e-8f)
                        {
                            target.rotation = Quaternion.LookRotation(dir);
                        }
                    }
                };
            });
            return tweener;
        }

        private static float ShortestAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        /// <summary>Walks zero, offsets[0], offsets[1]... in equal steps of t.</summary>
        private static Vector3 OffsetAt(Vector3[] offsets, float t)
        {
            float f = Math.Max(0f, Math.Min(1f, t)) * offsets.Length;
            int i = Math.Min((int)f, offsets.Length - 1);
            Vector3 from = i == 0 ? Vector3.zero : offsets[i - 1];
            return from + (offsets[i] - from) * (f - i);
        }

        #endregion
    }

    /// <summary>Shortcut tweens on the UI: Graphic, Image and CanvasGroup.</summary>
    public static class DOTweenModuleUI
    {
        /// <summary>Tweens the colour.</summary>
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color start = target.color;
                return t => target.color = ShortcutExtensions.LerpColor(start, endValue, t);
            });
        }

        /// <summary>Tweens the alpha only.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.TweenFloat(target, duration, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, false);
        }

        /// <summary>Tweens the fill amount (kept in 0..1).</summary>
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Max(0f, Math.Min(1f, endValue));
            return ShortcutExtensions.TweenFloat(target, duration, () => target.fillAmount, v => target.fillAmount = v, endValue, false);
        }

        /// <summary>Tweens the alpha.</summary>
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.TweenFloat(target, duration, () => target.alpha, v => target.alpha = v, endValue, false);
        }
    }
}
