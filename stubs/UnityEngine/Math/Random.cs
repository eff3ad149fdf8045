// Stand-in for UnityEngine (Unity engine core): Random.
using System;

namespace UnityEngine
{
    /// <summary>Unity's global random source: int ranges exclude max, float ranges include it.</summary>
    public static class Random
    {
        private static System.Random source = new System.Random();

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value
        {
            get { return source.Next(0, 0x1000000 + 1) / (float)0x1000000; }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        /// <summary>An int from min up to but not including max (min when they are equal).</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (minInclusive < maxExclusive)
            {
                return minInclusive + (int)(source.NextInt64((long)maxExclusive - minInclusive));
            }
            // Reversed bounds: Unity answers from (max, min].
            return maxExclusive + 1 + (int)(source.NextInt64((long)minInclusive - maxExclusive));
        }

        /// <summary>A point inside or on a sphere of radius 1.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }

        /// <summary>A point on the surface of a sphere of radius 1.</summary>
        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = insideUnitSphere;
                    float sqr = p.sqrMagnitude;
                    if (sqr > 1e-6f)
                    {
                        return p / (float)Math.Sqrt(sqr);
                    }
                }
            }
        }

        /// <summary>A point inside or on a circle of radius 1.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }

        /// <summary>A uniformly random rotation.</summary>
        public static Quaternion rotation
        {
            get
            {
                float u1 = value;
                float u2 = value * 2f * Mathf.PI;
                float u3 = value * 2f * Mathf.PI;
                float a = (float)Math.Sqrt(1f - u1);
                float b = (float)Math.Sqrt(u1);
                return new Quaternion(a * (float)Math.Sin(u2), a * (float)Math.Cos(u2), b * (float)Math.Sin(u3), b * (float)Math.Cos(u3));
            }
        }
    }
}
