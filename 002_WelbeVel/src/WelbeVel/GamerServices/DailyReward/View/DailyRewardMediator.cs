/*
 * Unity component that builds the daily reward parts in Awake: controller, model and service made
 * in code, and a view taken from the same GameObject, all fed the inspector Rewards array whose
 * length becomes MaxDays. Order matters: MaxDays is set before the model loads, and the view gets
 * the rewards and its subscription before the model raises its first change. OnEnable and
 * OnDisable attach and detach the controller events and the view's refresh on the static model
 * action.
 */
using UnityEngine;
using WelbeVel.GamerServices.DailyReward.Controller;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.Service;
using WelbeVel.Utility;

namespace WelbeVel.GamerServices.DailyReward.View
{

	public class DailyRewardMediator : MonoBehaviour
	{
		IDailyRewardController controller;
		IDailyRewardModel model;
		IDailyRewardView view;
		IDailyRewardService service;
		ILoadSave LoadSave;

		public bool ResetAfterAbscence;
		public bool ResetAfterMaxDays;
		public RewardModel[] Rewards;

		protected virtual void Awake()
		{
			controller = new DailyRewardController();
			model = new DailyRewardModel();
			// The view must be a component on this GameObject that implements IDailyRewardView.
			view = GetComponent<IDailyRewardView>();
			service = new DailyRewardService();
			
			// Set before model.Init, which sizes the fallback claimed array from MaxDays.
			model.MaxDays = Rewards.Length;

			controller.Model = model;
			controller.View = view;
			controller.Service = service;

			view.Model = model;
			view.SetRewards(Rewards);

			service.LoadSave = new PlayerPrefsLoadSave();

			// OnEnable removes this before it subscribes, so UpdateView is registered once.
			DailyRewardModel.OnRewardClaimed += view.UpdateView;



			// Init loads the flags and raises OnRewardClaimed, so the view subscribed above
			// refreshes before the controller starts.
			model.Init();
			controller.Init(Rewards.Length, ResetAfterAbscence, ResetAfterMaxDays);

		}

		protected virtual void OnEnable()
		{
			// Wiring is skipped when Awake has not created the controller.
			if (controller != null)
			{
				controller.OnRewarded += controller_OnRewarded;
				controller.OnRewardedResult += controller_OnRewardedResult;

				DailyRewardModel.OnRewardClaimed -= view.UpdateView;
				DailyRewardModel.OnRewardClaimed += view.UpdateView;
			}
		}

		protected virtual void OnDisable()
		{

			if (controller != null)
			{
				controller.OnRewardedResult -= controller_OnRewardedResult;
				controller.OnRewarded -= controller_OnRewarded;

				DailyRewardModel.OnRewardClaimed -= view.UpdateView;
			}


			// Counts earlier days left unclaimed: CurrentDay 3 with only day index 1 claimed gives
			// 2.
			int sumRewards = 0;
			if (model != null)
			{
				for (int showdays = 0; showdays < model.CurrentDay; showdays++)
				{
					if (!model.RewardClaimed(showdays))
					{
						sumRewards++;
					}
				}
			}
		}
		private void controller_OnRewarded(int day)
		{
		}

		private void controller_OnRewardedResult(bool result)
		{
		}
	}
}
