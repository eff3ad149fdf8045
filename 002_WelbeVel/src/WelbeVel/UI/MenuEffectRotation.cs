/*
 * Transform effect whose open, close and disable hooks do nothing, so no tween ever plays.
 */
using UnityEngine;

namespace WelbeVel.UI {
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    public class MenuEffectRotation : MenuEffectTransform {
        public override void MenuOpen() {
        }

        public override void MenuClose() {
        }

        public override void MenuDisable() {
        }
    }
}
