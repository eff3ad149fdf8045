/*
 * Makes a uGUI Button also drive a named virtual button of the Standard Assets cross-platform
 * input, so on-screen presses read like ordinary input. Awake registers or reuses the virtual
 * button named after buttonInput. Pointer down and up press and release it. State transitions tint
 * every Graphic under the target graphic with the button's colour block.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Button = UnityEngine.UI.Button;

namespace WelbeVel.UI {
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    public class CrossPlatformButton : Button, IPointerDownHandler, IPointerUpHandler {
        public ButtonInputs buttonInput;
        CrossPlatformInputManager.VirtualButton virtualButton;


        /// <summary>
        /// Filled from targetGraphic's children on first access and then kept, so graphics added
        /// later are not tinted.
        /// </summary>
        private Graphic[] m_graphics;

        protected Graphic[] Graphics {
            get {
                if (m_graphics == null)
                    m_graphics = targetGraphic.transform.GetComponentsInChildren<Graphic>();
                return m_graphics;
            }
        }

        protected override void Awake() {
            // Buttons with the same buttonInput share one registered virtual button, because a
            // second registration under that name is avoided.
            if (CrossPlatformInputManager.ButtonExists(buttonInput.ToString()) == false) {
                virtualButton = new CrossPlatformInputManager.VirtualButton(buttonInput.ToString());
                CrossPlatformInputManager.RegisterVirtualButton(virtualButton);
            }
            else {
                virtualButton = CrossPlatformInputManager.VirtualButtonReference(buttonInput.ToString());
            }

            base.Awake();
        }

        public override void OnPointerDown(PointerEventData eventData) {
            base.OnPointerDown(eventData);

            if (buttonInput != ButtonInputs.None)
                virtualButton.Pressed();

            CrossPlatformInputManager.SetButtonDown(buttonInput.ToString());
        }

        public override void OnPointerUp(PointerEventData eventData) {
            base.OnPointerUp(eventData);

            if (buttonInput != ButtonInputs.None)
                virtualButton.Released();
        }


        protected override void DoStateTransition(SelectionState state, bool instant) {
            Color tintColor;

            switch (state) {
                case SelectionState.Normal:
                    tintColor = colors.normalColor;
                    break;
                case SelectionState.Highlighted:
                    tintColor = colors.highlightedColor;
                    break;
                case SelectionState.Pressed:
                    tintColor = colors.pressedColor;
                    break;
                case SelectionState.Disabled:
                    tintColor = colors.disabledColor;
                    break;
                case SelectionState.Selected:
                    tintColor = colors.selectedColor;
                    break;
                default:
                    tintColor = Color.black;
                    break;
            }

            // Inactive objects keep their look untouched; while active, any transition mode other
            // than ColorTint throws, so the inspector must use ColorTint.
            if (gameObject.activeInHierarchy) {
                switch (transition) {
                    case Transition.ColorTint :
                        // colorMultiplier scales all four channels, e.g. pressed colour
                        // (0.5,0.5,0.5,1) with multiplier 2 becomes (1,1,1,2).
                        ColorTween(tintColor * colors.colorMultiplier, instant);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        private void ColorTween(Color targetColor, bool instant) {
            if (targetGraphic == null)
                return;

            for (int i = 0; i < Graphics.Length; ++i) {
                // A zero duration snaps the colour; fades ignore time scale and include alpha.
                Graphics[i].CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
            }
        }
    }
}
