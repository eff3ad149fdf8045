// Stand-in for UnityEngine (Unity engine core): LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A bit mask of layers, with the project's layer names.</summary>
    [Serializable]
    public struct LayerMask
    {
        private int m_Mask;

        // Unity's built-in layers; the project's own layers (its TagManager, not here) take the
        // free user slots from 8 up, in the order their names are first asked for.
        private static readonly string[] names = CreateNames();

        private static string[] CreateNames()
        {
            string[] n = new string[32];
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            return n;
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        /// <summary>The index of the named layer; -1 for an empty name or when all 32 layers are taken.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            lock (names)
            {
                for (int i = 0; i < 32; i++)
                {
                    if (names[i] == layerName)
                    {
                        return i;
                    }
                }
                for (int i = 8; i < 32; i++)
                {
                    if (names[i] == null)
                    {
                        names[i] = layerName;
                        return i;
                    }
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
