/*
 * Keeps the daily reward progress (current day, number of days, reset flags, times) and one
 * claimed flag per day, stored as an XML-serialized bool array under the "claimedRewards" key in
 * SecurePlayerPrefs. Init subscribes UpdateRewards to the static OnRewardClaimed action and then
 * loads, so each later raise of that action rereads the array from storage. ClaimReward sets a
 * flag, writes the array back and raises the action, which reloads it and notifies other
 * subscribers such as views. RewardModel describes one day's prize.
 */
using System;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.Serialize;

namespace WelbeVel.GamerServices.DailyReward.Model
{
	[Serializable]
	public class DailyRewardModel : IDailyRewardModel
	{
		/// <summary>
		/// Static, so shared by every model instance; each call to Init adds one more UpdateRewards
		/// subscription.
		/// </summary>
		public static Action OnRewardClaimed;

		private int currentDay;
		private int maxDays;
		private bool resetAfterAbsence;
		private bool resetAfterMaxDays;
		private DateTime secureTime;
		private DateTime lastRewardedTime;
		public DateTime SecureTime { get => secureTime; set => secureTime = value; }
		public DateTime LastRewardedTime { get => lastRewardedTime; set => lastRewardedTime = value; }


		/// <summary>
		/// Index i is day i+1; stays null until loaded or claimed.
		/// </summary>
		private bool[] claimedRewards;
		public int CurrentDay { get => currentDay; set => currentDay = value; }
		public int MaxDays { get => maxDays; set => maxDays = value; }
		public bool ResetAfterAbscence { get => resetAfterAbsence; set => resetAfterAbsence = value; }
		public bool ResetAfterMaxDays { get => resetAfterMaxDays; set => resetAfterMaxDays = value; }


		public void Init()
		{
			OnRewardClaimed += UpdateRewards;
			LoadData();
		}
		private void OnDisable()
		{
			OnRewardClaimed -= UpdateRewards;
		}

		protected void UpdateRewards()
		{
			claimedRewards = SerializeToString.XmlDeserializeFromString<bool[]>(SecurePlayerPrefs.GetString("claimedRewards", ""));
			// When the stored text yields no array, falls back to maxDays false flags, so maxDays
			// must be set before loading.
			if (claimedRewards == null)
				claimedRewards = new bool[maxDays];

		}

		public void LoadData()
		{
			UpdateRewards();
			// UpdateRewards is itself a subscriber once Init has run, so raising here rereads the
			// flags and then lets views refresh.
			if (OnRewardClaimed != null)
			{
				OnRewardClaimed.Invoke();
			}
		}

		/// <summary>
		/// Resets the records
		/// </summary>
		public void Reset()
		{
			// Only the day, time, length and flags are cleared; the claimed array and its stored
			// copy are left as they are.
			currentDay = 0;
			lastRewardedTime = DateTime.MinValue;
			maxDays = 0;
			resetAfterAbsence = false;
			resetAfterMaxDays = false;
		}
		/// <summary>
		/// Records the granted date
		/// </summary>
		public virtual void ClaimReward(int index)
		{
			if (claimedRewards == null)
			{
				claimedRewards = new bool[maxDays];
			}
			// Array.Resize keeps existing flags and pads with false or truncates; a stored length
			// of 5 with maxDays 7 gains two unclaimed days.
			if (claimedRewards.Length != maxDays)
			{
				Array.Resize(ref claimedRewards, maxDays);
			}
			// An index past the end sets nothing, but the array is still saved and the action
			// still raised.
			if (index < claimedRewards.Length)
			{
				claimedRewards[index] = true;
			}

			SecurePlayerPrefs.SetString("claimedRewards", SerializeToString.XmlSerializeToString(claimedRewards));

			if (OnRewardClaimed != null)
			{
				OnRewardClaimed();
			}
		}
		public virtual bool RewardClaimed(int index)
		{
			// Unloaded flags or an out-of-range index count as not claimed, so callers may pass -1
			// or indexes past MaxDays.
			if (claimedRewards == null || index < 0 || index >= claimedRewards.Length)
			{
				return false;
			}
			return claimedRewards[index];
		}
	}


	[Serializable]
	public class RewardModel
	{
		public string Name;
		public int Amount;
		public string ShipName;
		public RewardType RewardType;
	}
}
