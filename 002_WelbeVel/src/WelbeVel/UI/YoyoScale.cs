/*
 * Pulses a button's target scale around its starting scale while no pointer is over or pressing
 * it, using a cosine of unscaled time; the amplitude depends on whether the button is selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WelbeVel.UI {
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    public class YoyoScale : ButtonBehaviour {
        public Vector3 NormalScale = new Vector3(0.3f, 0.3f, 0.3f);
        public Vector3 SelectedScale = new Vector3(0.1f, 0.1f, 0.1f);
        public float speed = 1;
        public float fadeInSpeed = 0.1f;

        protected bool disableScale;
        protected float fadeTime = 1;
        protected Vector3 defaultScale;
        protected Vector3 scale;

        public override void Ini() {
            defaultScale = Target.localScale;
        }


        public Vector3 GetScale() {
            return UIButton.Selected ? SelectedScale : NormalScale;
        }

        /// <summary>
        /// Hovering or pressing freezes the scale where it is and restarts the fade, so the pulse
        /// eases back in later.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData) {
            disableScale = true;
            fadeTime = 0;
        }

        public override void OnPointerEnter(PointerEventData eventData) {
            disableScale = true;
            fadeTime = 0;
        }

        public override void OnPointerExit(PointerEventData eventData) {
            disableScale = false;
        }

        public void Update() {
            if (Target == null) {
                return;
            }
            
            if (!disableScale && UIButton.Interactable) {
                fadeTime += Time.unscaledDeltaTime * (fadeInSpeed);
                fadeTime = Mathf.Clamp01(fadeTime);

                // E.g. default 1 and amplitude 0.3 swing between 0.7 and 1.3 as the cosine runs
                // from -1 to 1.
                scale.x = defaultScale.x + Mathf.Cos(Time.unscaledTime * speed) * GetScale().x;
                scale.y = defaultScale.y + Mathf.Cos(Time.unscaledTime * speed) * GetScale().y;
                scale.z = defaultScale.z + Mathf.Cos(Time.unscaledTime * speed) * GetScale().z;

                // fadeTime climbs by fadeInSpeed per second, so at 0.1 it takes 10 seconds before
                // the target is set directly rather than eased toward.
                Target.localScale = Vector3.Lerp(Target.localScale, scale, fadeTime);
            }
        }
    }
}
