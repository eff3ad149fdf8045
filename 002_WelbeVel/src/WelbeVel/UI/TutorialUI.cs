/*
 * A switchable menu whose pages act as a tutorial, opened automatically the first time the object
 * is enabled. A per-object flag in SecurePlayerPrefs records that it has been shown.
 * ShowTutorial(true) reveals the buttons and selects page 0, while ShowTutorial(false) hides them
 * and disables every menu. Cancel buttons and Next past the last page close it.
 */
namespace WelbeVel.UI
{
    public class TutorialUI : UISwitchMenu
    {
        public bool Active { get; protected set; }

        [UnityEngine.Header("Tutorial")]
        public UIButton[] CancelButtons;
        
        protected bool _unlocked = false;

        protected override void Awake()
        {
            RegisterButtons();

            // The flag key is built from the GameObject name, so two tutorials with the same name
            // share one flag.
            _unlocked = SecurePlayerPrefs.GetInt(gameObject.name + "_TutorialUI", 0) == 1;

            // Until the flag is set, the tutorial starts hidden, and OnEnable then opens it.
            if (!_unlocked)
            {
                SetButtonStateToAll(ButtonState.HideButton, false);
                DisableAllMenus();
            }
        }

        protected virtual void OnEnable()
        {
            foreach (UIButton button in CancelButtons)
            {
                if (button != null)
                    button.onClick.AddListener(OnClick);
            }
            // A tutorial that has not been unlocked opens itself here, which also stores its flag.
            ShowTutorial(!_unlocked);
        }

        protected virtual void OnDisable()
        {
            foreach (UIButton button in CancelButtons)
            {
                if (button != null)
                    button.onClick.RemoveListener(OnClick);
            }
        }

        public void ShowTutorial(bool enable)
        {
            // set PlayerPrefs listed
            if (!_unlocked)
            {
                // The flag and the analytics screen are recorded the first time the tutorial is
                // shown, not when its last page is reached.
                if (enable)
                {
                    SecurePlayerPrefs.SetInt(gameObject.name + "_TutorialUI", 1);
                    _unlocked = true;
                    Analytics.AnalyticsManager.CreateScreen(gameObject.name + " Tutorial finish");
                }
            }

            if (enable)
            {
                SetButtonStateToAll(ButtonState.HideButton, true);
                SetSelection(0);
            }
            else
            {
                SetButtonStateToAll(ButtonState.HideButton, false);
                DisableAllMenus();
            }

            // Active is set last, so ShowTutorialButton sees the new state only after the buttons
            // and pages have changed.
            Active = enable;
        }

        protected virtual void OnClick()
        {
            ShowTutorial(false);
        }

        public override void Next()
        {
            // With a MaxSelection of 3, Next on page 2 closes the tutorial instead of selecting
            // page 3.
            if (selectedIndex + 1 < MaxSelection)
            {
                SetSelection(selectedIndex + 1);
            }
            else
            {
                ShowTutorial(false);
            }
        }

        public override void Previous()
        {
            // At page 0, Previous does nothing and does not close the tutorial.
            if (selectedIndex - 1 >= 0)
            {
                SetSelection(selectedIndex - 1);
            }
        }
    }
}
