// Stand-in for DOTween (Demigiant DG.Tweening): the path a DOPath tween follows.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>A linear or Catmull-Rom path through points, walked at constant speed.</summary>
    internal sealed class PathData
    {
        private readonly Vector3[] points;
        private readonly bool curved;
        private readonly int perSegment;
        private readonly float[] lengths;

        public PathData(Vector3[] points, PathType type, int resolution)
        {
            this.points = points;
            curved = type == PathType.CatmullRom && points.Length > 2;
            perSegment = curved ? Math.Max(resolution, 10) : 1;
            int samples = Math.Max(0, points.Length - 1) * perSegment;
            lengths = new float[samples + 1];
            Vector3 previous = points[0];
            for (int k = 1; k <= samples; k++)
            {
                Vector3 p = At((float)k / perSegment);
                lengths[k] = lengths[k - 1] + (p - previous).magnitude;
                previous = p;
            }
        }

        /// <summary>The point at a fraction (0..1) of the path's length.</summary>
        public Vector3 Evaluate(float fraction)
        {
            float total = lengths[lengths.Length - 1];
            if (total <= 0f)
            {
                return points[points.Length - 1];
            }
            float d = Math.Max(0f, Math.Min(1f, fraction)) * total;
            int k = 1;
            while (k < lengths.Length - 1 && lengths[k] < d)
            {
                k++;
            }
            float span = lengths[k] - lengths[k - 1];
            float u = k - 1 + (span > 0f ? (d - lengths[k - 1]) / span : 0f);
            return At(u / perSegment);
        }

        /// <summary>The point at segment index plus fraction.</summary>
        private Vector3 At(float u)
        {
            int last = points.Length - 1;
            int i = Math.Min((int)u, last - 1);
            float t = u - i;
            Vector3 p1 = points[i];
            Vector3 p2 = points[i + 1];
            if (!curved)
            {
                return p1 + (p2 - p1) * t;
            }
            Vector3 p0 = points[Math.Max(i - 1, 0)];
            Vector3 p3 = points[Math.Min(i + 2, last)];
            return (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (t * t) + (p1 * 3f - p0 - p2 * 3f + p3) * (t * t * t)) * 0.5f;
        }
    }
}
