/*
 * A full-screen vignette whose shader strength is derived from intensity through a cubic ease-out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI {
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    public class MenuEffectVignetting : MenuScreenEffectBase {
        [SerializeField] protected float intensity;

        public virtual float Intensity {
            get { return intensity; }
            set {
                intensity = value;
                UpdateMaterial();
            }
        }

        protected override void OnDisable() {
            base.OnDisable();
            if (m_Material != null)
                DestroyImmediate(m_Material);
        }

        /// <summary>
        /// Cubic ease-out from b to b+c over duration d.
        /// </summary>
        protected float EaseOut(float t, float b, float c, float d) {
            return c * ((t = t / d - 1) * t * t + 1) + b;
        }

        protected override void UpdateMaterial() {
            base.UpdateMaterial();

            if (material == null)
                return;

            material.SetColor("_Color", color);

            float f = EaseOut(intensity, 0, 1f, 1f);
            // This gives f = 1 - (1 - intensity)^3 and sends 1/(1-f) - 1: intensity 0 sends 0, 0.5
            // sends 7, and the value grows without bound toward 1.
            material.SetFloat("_Intensity", 1 / (1 - f) - 1);
        }
    }
}
