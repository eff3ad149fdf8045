// Stand-in for DOTween Pro (Demigiant DG.Tweening): the DOTweenPath component.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>A component that moves its object along its waypoints, from Start when autoPlay.</summary>
    public class DOTweenPath : MonoBehaviour
    {
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public string id = "";
        public bool isLocal;
        public bool autoPlay = true;
        public bool autoKill = true;
        public PathType pathType = PathType.Linear;
        public int pathResolution = 10;
        /// <summary>The waypoints after the object's own position.</summary>
        public List<Vector3> wps = new List<Vector3>();
        /// <summary>The tween once created.</summary>
        public Tween tween;

        private void Start()
        {
            if (tween == null && autoPlay)
            {
                CreateTween();
            }
        }

        /// <summary>Builds the path tween from the settings (paused unless autoPlay).</summary>
        public void CreateTween()
        {
            Vector3[] path = wps.ToArray();
            Tweener t = isLocal
                ? transform.DOLocalPath(path, duration, pathType, PathMode.Full3D, pathResolution)
                : transform.DOPath(path, duration, pathType, PathMode.Full3D, pathResolution);
            t.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill);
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

        /// <summary>Plays the path tween.</summary>
        public void DOPlay()
        {
            if (tween == null)
            {
                CreateTween();
            }
            tween.Play();
        }

        /// <summary>Pauses the path tween.</summary>
        public void DOPause()
        {
            tween.Pause();
        }

        /// <summary>Kills the path tween.</summary>
        public void DOKill()
        {
            tween.Kill();
            tween = null;
        }
    }
}
