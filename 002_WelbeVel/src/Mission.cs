using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A campaign mission in its scene: hands its data to MissionEvents, then runs its objectives one
/// at a time, with the global conditions checked alongside, and reports begin, objective complete,
/// mission complete and fail through MissionEvents.
/// </summary>
public class Mission : MonoBehaviour
{
	[SerializeField]
	protected MissionDataObject Data;

	[System.Serializable]
	public class MissionReward
	{
		public int SoftCurrencyReward;
		public int HardCurrencyReward;
	}

	public class MissionData
	{
		public readonly List<MissionReward> Rewards;

		public MissionData(List<MissionReward> rewards)
		{
			Rewards = rewards;
		}

		/// <summary>
		/// A difficulty the mission doesn't have gets a zero reward.
		/// </summary>
		public MissionReward GetDifficultyReward(int difficulty)
		{
			if(difficulty < Rewards.Count)
			{
				return Rewards[difficulty];
			}
			return new MissionReward();
		}
	}

	[SerializeField]
	protected List<MissionObjective> Objectives = new List<MissionObjective>();

	[SerializeField]
	protected List<ObjectiveConditionData> GlobalConditions = new List<ObjectiveConditionData>();

	private GlobalMissionObjective globalObjective;
	private int currentObjectiveIndex;
	private bool active;

	/// <summary>
	/// Losing the player fails the mission; a tutorial completes it from outside.
	/// </summary>
	void OnEnable()
	{
		EventManager.OnPlayerKilled += OnObjectiveFail;
		MissionEvents.OnExternalFailMission += OnObjectiveFail;
		MissionEvents.OnExternalCompleteMission += OnExternalCompleteMission;
	}

	void OnDisable()
	{
		EventManager.OnPlayerKilled -= OnObjectiveFail;
		MissionEvents.OnExternalFailMission -= OnObjectiveFail;
		MissionEvents.OnExternalCompleteMission -= OnExternalCompleteMission;
	}

	void Start()
	{
		MissionEvents.RegisterMissionData(new MissionData(Data.Rewards));

		globalObjective = new GlobalMissionObjective(GlobalConditions);
		globalObjective.Begin();
		currentObjectiveIndex = 0;
		if(Objectives.Count > 0)
		{
			StartCurrentObjective();
			active = true;
		}
		MissionEvents.MissionBegin();
	}

	void Update()
	{
		if(active)
		{
			Objectives[currentObjectiveIndex].UpdateObjective();
			globalObjective.UpdateObjective();
		}
	}

	void StartCurrentObjective()
	{
		Objectives[currentObjectiveIndex].Begin(ref globalObjective);
		Objectives[currentObjectiveIndex].ObjectiveSuccess += OnObjectiveSuccess;
		Objectives[currentObjectiveIndex].ObjectiveFail += OnObjectiveFail;
	}

	void OnExternalCompleteMission()
	{
		while(active)
		{
			OnObjectiveSuccess();
		}
	}

	void OnObjectiveSuccess()
	{
		Objectives[currentObjectiveIndex].ObjectiveSuccess -= OnObjectiveSuccess;
		Objectives[currentObjectiveIndex].ObjectiveFail -= OnObjectiveFail;

		currentObjectiveIndex++;
		if(currentObjectiveIndex < Objectives.Count)
		{
			MissionEvents.ObjectiveComplete();
			StartCurrentObjective();
		}
		else
		{
			active = false;
			MissionEvents.MissionComplete();
			EventManager.UpdateXAcceleration(0);
			EventManager.UpdateYAcceleration(0);
		}
	}

	void OnObjectiveFail()
	{
		if(!active)
		{
			return;
		}
		Objectives[currentObjectiveIndex].ObjectiveSuccess -= OnObjectiveSuccess;
		Objectives[currentObjectiveIndex].ObjectiveFail -= OnObjectiveFail;

		active = false;
		MissionEvents.MissionFail();
		EventManager.UpdateXAcceleration(0);
		EventManager.UpdateYAcceleration(0);
	}
}
