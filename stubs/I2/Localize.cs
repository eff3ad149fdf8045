// Stand-in for I2 Localization: the Localize component that scenes put on texts.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace I2.Loc
{
    /// <summary>Shows its term in the current language on its Text whenever the texts change, then raises LocalizeEvent.</summary>
    public class Localize : MonoBehaviour
    {
        public string Term;
        public UnityEvent LocalizeEvent = new UnityEvent();

        private void OnEnable()
        {
            LocalizationManager.OnLocalizeEvent += OnLocalize;
            OnLocalize();
        }

        private void OnDisable()
        {
            LocalizationManager.OnLocalizeEvent -= OnLocalize;
        }

        private void OnLocalize()
        {
            GetComponent<Text>().text = ScriptLocalization.Get(Term);
            LocalizeEvent.Invoke();
        }
    }
}
