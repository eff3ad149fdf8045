/*
 * Drives a button from whatever TutorialUI the current menu carries. On every menu change it looks
 * up that menu's TutorialUI and applies ActiveState to the button (enabled, selected or shown)
 * only when one exists. A click advances a tutorial that is already showing, or opens it
 * otherwise. Listeners are added in OnEnable and removed in OnDisable, so MenuManager.Instance
 * must exist at both times.
 */
using UnityEngine;

namespace WelbeVel.UI
{
    [RequireComponent(typeof(UIButton))]

    public class ShowTutorialButton : MonoBehaviour 
    {
        public ButtonState ActiveState = ButtonState.DisableButton;

        protected UIButton _UIButton;

        protected TutorialUI _currentTutorialUI;


        protected virtual void Awake()
        {
            _UIButton = GetComponent<UIButton>();
        }

        protected virtual void OnEnable()
        {
            _UIButton.onClick.AddListener(OnClick);

            MenuManager.Instance.OnMenuChanged += OnMenuChanged;
        }

        protected virtual void OnDisable()
        {
            _UIButton.onClick.RemoveListener(OnClick);
            MenuManager.Instance.OnMenuChanged -= OnMenuChanged;
        }

        protected void OnMenuChanged(MenuInfo MenuInfo)
        {
            // A null menu keeps the previously found tutorial, so the button state reflects that
            // older tutorial.
            if (MenuInfo != null)
            {

                _currentTutorialUI = MenuInfo.MenuRect.GetComponent<TutorialUI>();
            }

            _UIButton.SetButtonState(ActiveState, _currentTutorialUI != null);
        }

        protected virtual void OnClick()
        {
            if (_currentTutorialUI != null)
            {
                if (_currentTutorialUI.Active)
                {
                    _currentTutorialUI.Next();
                }
                else
                {
                    _currentTutorialUI.ShowTutorial(true);
                }
            }
        }
    }
}
