/*
 * Shows the localized "Next Reward" label followed by collected/target gems from
 * GemMineCollectedGems, and pulses a copy of Icon when the gem count changes. The text is
 * refreshed on enable, on every gem update and on every localization change.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.GemMine
{
    public class GemMineNextRewardUI : MonoBehaviour
    {
        public Text NextRewardText;
        public Image Icon;

        protected Image _icon;
        protected int _collectedGems = 0;
        protected Tween[] _iconTween = new Tween[2];

        protected void Awake()
        {
            if (Icon != null)
            {
                // The copy is parented to Icon and reset to unit local scale and zero local
                // position, so it sits over the original. It stays hidden until a gem update.
                GameObject newIcon = Instantiate(Icon.gameObject, Icon.transform);
                _icon = newIcon.GetComponent<Image>();
                newIcon.SetActive(false);
                newIcon.transform.localScale = Vector3.one;
                newIcon.transform.localPosition = Vector3.zero;
            }
        }

        protected virtual void OnEnable()
        {
            GemMineCollectedGems.OnCollectedGemsUpdate += UpdateUIFx;
            LocalizationManager.OnLocalizeEvent += UpdateUI;
            UpdateUI();
        }

        protected virtual void OnDisable()
        {
            GemMineCollectedGems.OnCollectedGemsUpdate -= UpdateUIFx;
            LocalizationManager.OnLocalizeEvent -= UpdateUI;
        }

        protected virtual void UpdateUIFx()
        {
            if (_icon != null)
            {
                // Both tweens are killed before restarting, so a quick second update starts again
                // from scale 1 and full white.
                foreach (Tween t in _iconTween)
                {
                    if(t != null)
                    {
                        t.Kill();
                    }
                }
                _icon.gameObject.SetActive(true);
                _icon.transform.localScale = Vector3.one;
                _icon.color = Color.white;
                // Scales the copy to 2 and fades it to transparent over 1 s on unscaled time, then
                // hides it.
                _iconTween[0] = _icon.transform.DOScale(2f, 1f).SetUpdate(true);
                _iconTween[1] = _icon.DOFade(0f, 1f).SetEase(Ease.Linear)
                                                    .SetUpdate(true)
                                                    .OnComplete(delegate ()
                {
                    _icon.gameObject.SetActive(false);
                });
            }
            UpdateUI();
        }

        protected virtual void UpdateUI()
        {
            if (NextRewardText == null)
            {
                return;
            }
            int collectedGems = GemMineCollectedGems.CollectedGems;
            // With 150 gems the text reads the label, then "150/210".
            NextRewardText.text = ScriptLocalization.Get("GemMine/Next Reward") +" "+ collectedGems 
                             + "/" + GemMineCollectedGems.GetNextRequiredGems(collectedGems);
        }
    }
}
