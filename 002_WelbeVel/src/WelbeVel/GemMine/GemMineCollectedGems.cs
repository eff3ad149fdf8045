using UnityEngine;

namespace WelbeVel.GemMine
{
    public static class GemMineCollectedGems
    {
        public static System.Action OnCollectedGemsUpdate;

        private static int _collectedGems = 0;
        /// <summary>
        /// Every access loads from prefs once on first use; the setter changes memory only, not the
        /// saved value.
        /// </summary>
        public static int CollectedGems
        {
            get
            {
                Load();
                return _collectedGems;
            }
            set
            {
                Load();
                _collectedGems = value;
            }
        }

        public static System.Action OnCollectedRewardsUpdate;
        private static int _collectedRewards = 0;
        public static int CollectedRewards
        {
            get
            {
                Load();
                return _collectedRewards;
            }
            set
            {
                Load();
                _collectedRewards = value;
            }
        }

        public static void AddCollectedGem(int amount)
        {
            CollectedGems += amount;
            // Clamped at zero after the change, so subtracting more than held leaves 0, not a
            // negative count.
            _collectedGems = Mathf.Max(_collectedGems, 0);
            SecurePlayerPrefs.SetInt("CollectedGems", _collectedGems);
            if (OnCollectedGemsUpdate != null)
            {
                OnCollectedGemsUpdate();
            }
        }

        public static void SubtractCollectedGem(int amount)
        {
            CollectedGems -= amount;
            _collectedGems = Mathf.Max(_collectedGems, 0);
            SecurePlayerPrefs.SetInt("CollectedGems", _collectedGems);
            if (OnCollectedGemsUpdate != null)
            {
                OnCollectedGemsUpdate();
            }
        }

        public static void AddCollectedReward(int amount)
        {
            // Rewards are not clamped, unlike gems, so a negative amount can push the total below
            // zero.
            CollectedRewards += amount;
            SecurePlayerPrefs.SetInt("CollectedRewards", _collectedRewards);
            if (OnCollectedRewardsUpdate != null)
            {
                OnCollectedRewardsUpdate();
            }
        }

        private static bool loaded = false;
        private static void Load()
        {
            if (loaded)
            {
                return;
            }
            // Set before reading so the property getters used inside cannot recurse.
            loaded = true;
            _collectedGems = SecurePlayerPrefs.GetInt("CollectedGems", 0);
            _collectedRewards = SecurePlayerPrefs.GetInt("CollectedRewards", 0);
        }

        public static bool CanUnlock(int index)
        {
            int requiredGems =  GetRequiredGems(index);
            // Index 0 needs 70 gems, index 2 needs 210.
            return CollectedGems >= requiredGems;
        }

		/// <summary>
		/// Gets the required amount of gems used as the next cap amount, this is used to update the user on the next reward he can unlock
		/// </summary>
		/// <param name="gemValue">Gem value.</param>
		/// <returns>returns an int, indicating the next gem untill the user collect another reward</returns>
        public static int GetNextRequiredGems(int gemValue)
        {
            // Example: 150 gems gives (150-70)/70 = 1.14, ceil 2, target GetRequiredGems(2) = 210,
            // capped at the jackpot GetRequiredGems(3) = 280.
            int realGemCount = gemValue - 70;
            int multiplier = Mathf.CeilToInt(realGemCount /70f); // Integer
            int jackpotGems = GetRequiredGems(3);
            int currentTarget = Mathf.Min(GetRequiredGems(multiplier), jackpotGems);

            // On an exact hit the next step is shown instead: 140 gems gives multiplier 1, target
            // 140, so the target shown is 210.
            if (gemValue == currentTarget)
            {
                currentTarget = Mathf.Min(GetRequiredGems(multiplier + 1), jackpotGems);
            }
            return currentTarget;
        }

        /// <summary>
        /// Gets the amount of gems required to collect a reward
        /// </summary>
        /// <param name="index">index is the number of collectable items user has unlocked</param>
        /// <returns>Amount of gems required to unlock a reward</returns>
        public static int GetRequiredGems(int index)
        {
            // Linear steps of 70: 70, 140, 210, 280 for indexes 0 to 3.
            return 70 + (index*70);
        }
    }
}
