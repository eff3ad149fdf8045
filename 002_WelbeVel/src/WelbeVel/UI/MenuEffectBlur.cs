/*
 * A full-screen blur whose shader colour and intensity both weaken as the Graphic's alpha drops.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI {
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    public class MenuEffectBlur : MenuScreenEffectBase {
        protected float intensity;

        public float Intensity {
            get { return intensity; }
            set {
                intensity = value;
                UpdateMaterial();
            }
        }

        protected override void UpdateMaterial() {
            base.UpdateMaterial();

            if (material == null)
                return;

            // Alpha 0 gives white and zero intensity, and alpha 1 gives the full colour and
            // intensity; intensity 2 at alpha 0.5 sends 1.
            material.SetColor("_Color", Color.Lerp(Color.white, color, color.a));
            material.SetFloat("_Intensity", intensity * color.a);
        }
    }
}
