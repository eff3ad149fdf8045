// Stand-in for DOTween Pro (Demigiant DG.Tweening): the DOTweenAnimation component.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>A component that builds one tween from its settings and plays it on Start when autoPlay.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>What the animation tweens.</summary>
        public enum AnimationType
        {
            None,
            Move,
            LocalMove,
            Rotate,
            LocalRotate,
            Scale,
            Color,
            Fade
        }

        public AnimationType animationType;
        /// <summary>The animated component; when null, the fitting one on this object.</summary>
        public Component target;
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public string id = "";
        public bool isIndependentUpdate;
        public bool autoPlay = true;
        public bool autoKill = true;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Color endValueColor = new Color(1f, 1f, 1f, 1f);
        public RotateMode optionalRotationMode = RotateMode.Fast;
        /// <summary>The tween once created.</summary>
        public Tween tween;

        /// <summary>
        /// The tween is built here only when autoPlay is set; otherwise it is built by the first DO
        /// call. DOTween Pro builds it in Awake whether or not autoPlay is set, leaving it paused
        /// when autoPlay is off.
        /// </summary>
        private void Start()
        {
            if (tween == null && autoPlay)
            {
                CreateTween();
            }
        }

        /// <summary>Builds the tween from the settings (paused unless autoPlay).</summary>
        public void CreateTween()
        {
            Transform tr = target as Transform ?? transform;
            Tweener t = null;
            switch (animationType)
            {
                case AnimationType.Move:
                    t = tr.DOMove(endValueV3, duration);
                    break;
                case AnimationType.LocalMove:
                    t = tr.DOLocalMove(endValueV3, duration);
                    break;
                case AnimationType.Rotate:
                    t = tr.DORotate(endValueV3, duration, optionalRotationMode);
                    break;
                case AnimationType.LocalRotate:
                    t = tr.DOLocalRotate(endValueV3, duration, optionalRotationMode);
                    break;
                case AnimationType.Scale:
                    t = tr.DOScale(endValueV3, duration);
                    break;
                case AnimationType.Color:
                    t = (target as Graphic ?? GetComponent<Graphic>()).DOColor(endValueColor, duration);
                    break;
                case AnimationType.Fade:
                    CanvasGroup group = target as CanvasGroup ?? GetComponent<CanvasGroup>();
                    t = group != null ? group.DOFade(endValueFloat, duration) : (target as Graphic ?? GetComponent<Graphic>()).DOFade(endValueFloat, duration);
                    break;
            }
            if (t == null)
            {
                return;
            }
            t.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill).SetUpdate(isIndependentUpdate);
            if (!string.IsNullOrEmpty(id))
            {
                t.SetId(id);
            }
            if (!autoPlay)
            {
                t.Pause();
            }
            tween = t;
        }

        /// <summary>Plays the tween.</summary>
        public void DOPlay()
        {
            GetTween().Play();
        }

        /// <summary>Pauses the tween.</summary>
        public void DOPause()
        {
            GetTween().Pause();
        }

        /// <summary>Plays the tween forward.</summary>
        public void DOPlayForward()
        {
            GetTween().PlayForward();
        }

        /// <summary>Plays the tween backwards.</summary>
        public void DOPlayBackwards()
        {
            GetTween().PlayBackwards();
        }

        /// <summary>Rewinds the tween to its start, paused.</summary>
        public void DORewind()
        {
            GetTween().Rewind();
        }

        /// <summary>Kills the tween.</summary>
        public void DOKill()
        {
            tween.Kill();
            tween = null;
        }

        private Tween GetTween()
        {
            if (tween == null)
            {
                CreateTween();
            }
            return tween;
        }
    }
}
