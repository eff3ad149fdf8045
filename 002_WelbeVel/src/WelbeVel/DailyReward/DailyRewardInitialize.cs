/*
 * Opens the daily-reward menu one second after load, and only when CheckRewardsState reports an
 * unlocked slot. The static _showOnlyOnes flag limits this to once per session. Reset cancels a
 * pending open, clears the flag and closes the menu.
 */
using UnityEngine;
using DG.Tweening;
using WelbeVel.UI;

namespace WelbeVel.DailyReward
{
    public class DailyRewardInitialize : MonoBehaviour
    {
        public DailyRewardsUI DailyRewardsUI;
        public float DelayTime = 1;

        public static bool _showOnlyOnes;
        protected Tween _openMenuDelay;
        
        public virtual void Reset()
        {
            if(_openMenuDelay != null)
            {
                _openMenuDelay.Kill();
            }
            
            _showOnlyOnes = false;
            MenuManager.Instance.CloseMenu(DailyRewardsUI.DailyRewardMenuName);
        }

        protected virtual void Awake()
        {
            if (DailyRewardsUI == null)
            {
                DailyRewardsUI = FindObjectOfType<DailyRewardsUI>();
            }

            if (DailyRewardsUI == null)
            {
                return;
            }

            // The flag is static, so later instances of this component skip the check until Reset
            // clears it.
            if (!_showOnlyOnes)
            {
                if(DailyRewardsUI.CheckRewardsState())
                {
                    _showOnlyOnes = true;
                    _openMenuDelay = DOVirtual.DelayedCall(1, () =>
                    {
                        if (MenuManager.Instance != null)
                        {
                            MenuManager.Instance.OpenMenu(DailyRewardsUI.DailyRewardMenuName, true, false);
                        }
                    })
                    .SetUpdate(true);
                }
            }
        }
    }
}
