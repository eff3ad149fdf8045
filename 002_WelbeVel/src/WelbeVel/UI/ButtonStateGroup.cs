/*
 * Keeps three variants of one logical button and shows only the one that matches the current
 * state, relaying clicks from the active and selected variants to a single OnClick event. Setting
 * ButtonState or calling SetState switches the variants' GameObjects on and off. Awake applies the
 * serialized state once, so the variants start consistent with the Inspector value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace WelbeVel.UI
{
    public class ButtonStateGroup : MonoBehaviour
    {
        [SerializeField] protected State _buttonState;

        [Space]
        public UIButton ActiveButton;
        public UIButton InActiveButton;
        public UIButton SelectedButton;
        [Header("Events")]
        public UnityEvent OnClick;

        /// <summary>
        /// Assigning None stores None but leaves the visible variants as they were, because
        /// SetState returns early for it.
        /// </summary>
        public State ButtonState { get => _buttonState; set { _buttonState = value; SetState(_buttonState); } }
        protected virtual void Awake()
        {
            SetState(_buttonState);
        }

        public virtual void SetState(State buttonState)
        {
            // None changes nothing, neither the stored state nor which variant is visible.
            if (buttonState == State.None)
                return;

            _buttonState = buttonState;
            SetButtonActive(ActiveButton, buttonState == State.Active, true);
            // useEvent is false here, so the inactive variant never gets the relay listener and
            // its clicks reach nobody.
            SetButtonActive(InActiveButton, buttonState == State.InActive, false);
            SetButtonActive(SelectedButton, buttonState == State.Selected, true);
        }

        /// <summary>
        /// All three variants get the same label, so a later state switch shows matching text.
        /// </summary>
        public void SetText(string text)
        {
            if (ActiveButton != null) ActiveButton.Text.text = text;
            if (InActiveButton != null) InActiveButton.Text.text = text;
            if (SelectedButton != null) SelectedButton.Text.text = text;
        }

        protected virtual void SetButtonActive(UIButton button, bool value, bool useEvent = false)
        {
            if (button == null)
                return;
            button.gameObject.SetActive(value);
            if (useEvent)
            {
                // Listener is removed first, so only the visible variant relays, and once.
                button.onClick.RemoveListener(OnButtonClick);
                if (value)
                    button.onClick.AddListener(OnButtonClick);
            }
        }

        protected virtual void OnButtonClick()
        {
            if (OnClick != null)
                OnClick.Invoke();
        }
    }
}
