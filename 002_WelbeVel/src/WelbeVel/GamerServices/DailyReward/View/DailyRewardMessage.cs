/*
 * A minimal view that registers itself as the static Instance on Awake and, DelayedCall seconds
 * after Start, asks the model whether the reward for the latest reached day is claimed.
 */
using DG.Tweening;
using System;
using UnityEngine;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.UI;
using WelbeVel.Utility;

namespace WelbeVel.GamerServices.DailyReward.View
{

    public class DailyRewardMessage : MonoBehaviour, IDailyRewardView
    {

        IDailyRewardModel model;
        public IDailyRewardModel Model { get { return model; } set { model = value; } }

        [MenuName]
        public string RewardMenu;
        public float DelayedCall = 2f;
        public event Action<int> ClaimReward;
        public static DailyRewardMessage Instance;

        void Start()
        {

            // SetUpdate(true) runs the delay on unscaled time, so it still fires while
            // Time.timeScale is 0.
            DOVirtual.DelayedCall(DelayedCall, OnMenuLoaded).SetUpdate(true);

        }

        void OnMenuLoaded()//Checking reward only upon menu loaded.
        {
            // CurrentDay 1 checks index 0; CurrentDay 0 checks -1, which RewardClaimed answers
            // with false.
            if (!Model.RewardClaimed(model.CurrentDay-1/*Max Index*/))
            {                
            }
        }

        public void SetRewards(RewardModel[] rewardModel)
        {

        }

        public void ShowAvailable()
        {

        }
        public void UpdateView()
        {

        }
        void Awake()
        {
            // Whichever instance wakes last is the one Instance refers to.
            Instance = this;
        }
    }
}
