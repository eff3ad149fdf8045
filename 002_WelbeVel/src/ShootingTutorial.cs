/*
 * Runs a shooting tutorial as a UIPageSequence. Each step waits for one EventManager event, calls
 * Next, unsubscribes, and then subscribes the next step. The steps are: fire, change target, one
 * kill, three special uses, and one repair, followed by a finish 4 s later that raises
 * ExternalCompleteMission. Meanwhile it lends one charge of any special power the account has none
 * of, and keeps refilling stock after each use. On destroy or quit it writes back the original
 * stock plus whatever was picked up. Update keeps health from staying below half.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Object = System.Object;

public class ShootingTutorial : UIPageSequence
{
	private Player player;
	private int TargetCount;
	private bool IsMovingScreen = false;
	private float ScreenTimer = 0f;
	private bool flamethrowerWasEmpty = false;
	private bool RepairWasEmtpy = false;
	private bool AirWasEmtpy = false;
	/// <summary>
	/// These start at 1 and keep that value when the stock was empty. The WasEmpty flags then
	/// replace them with 0 when stock is restored.
	/// </summary>
	private int flamethrowerCount = 1;
	private int repairCount = 1;
	private int airCount = 1;
	/// <summary>
	/// Pickups are counted for the whole tutorial and added on top of the original stock.
	/// </summary>
	private int pickupFlamethrower = 0;
	private int pickupAir = 0;
	private int pickupRepair = 0;
	private Health health;
	private Transform target;


	private void Start()
	{
		Initialize();
	}
	
	private void Initialize()
	{
		player = EventManager.RequestPlayer().GetComponent<Player>();
		
		DOVirtual.DelayedCall(0.1f, () => GameObject.FindGameObjectWithTag("GameCamera").GetComponent<GameCamera>().yaw = 160f);
		
		
		// Unity's bool conversion is false for a missing or destroyed component, so the Player is
		// then found by tag instead.
		if (!player)
		{
			player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		}
		health = player.GetComponent<Health>();

		
		// HUD parts that have not been taught yet are hidden here. ShowPoweRups and ShowHealth
		// turn them back on.
		GUIInputController.Instance.TurnOffByName("MissionObjectives");
		GUIInputController.Instance.TurnOffByName("Status");
		GUIInputController.Instance.TurnOffByName("NewControls/Power-Ups");
		GUIInputController.Instance.TurnOffByName("NewControls/Pauze");
		GUIInputController.Instance.TurnOffByName("NewControls/Zoom");
        GUIInputController.Instance.TurnOffByName("NewControls/Targetting/MissionTimeBG");

		EventManager.OnPickup += OnPickUp;
		
		// Only this first step is subscribed at start. Each later handler subscribes the step
		// after it.
		EventManager.OnFireInput += OnFired;


		// With stock 0, the amount is set to 1, the flag is set, and flamethrowerCount stays 1, so
		// the restore gives 0 + pickups. With stock 3, the count becomes 3 and the restore gives 3
		// + pickups.
		int flamethrowerStock = WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Flamethrower];
		if (flamethrowerStock <= 0)
		{
			WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Flamethrower] = 1;
			flamethrowerWasEmpty = true;
		}
		else
		{
			flamethrowerCount = WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Flamethrower];
		}
		
		int repairStock = WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Repair];
		// An empty repair is lent a charge like the others and marked empty, so nothing is kept
		// from the loan.
		if (repairStock <= 0)
		{
			WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Repair] = 1;
			RepairWasEmtpy = true;
		}
		else
		{
			repairCount = WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Repair];
		}
		
		int airstrikeStock = WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Airstrike];
		if (airstrikeStock <= 0)
		{
			WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Airstrike] = 1;
			AirWasEmtpy = true;
		}
		else
		{
			airCount = WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Airstrike];
		}
		
		WelbeVel.Singleton<Account>.Instance.IgnoreSave = true; //You need to save before you can load a level, otherwise any changes aren't saved. This isn't possible here.

	}

	private void OnPickUp(PickupType item1, float item2)
	{
		switch (item1)
		{
			case(PickupType.Airstrike):
				pickupAir++;
				break;
			case(PickupType.Repair):
				pickupRepair++;
				break;
			case(PickupType.Flamethrower):
				pickupFlamethrower++;
				break;
		}		
		Debug.Log(item1);
	}
	
	void OnFired()
	{
		Next();
		Debug.Log("Gun Fire!");
		EventManager.OnFireInput -= OnFired;
		
		EventManager.OnTargetChanged += OnTargetChanged;
	}

	private void OnTargetChanged(Transform item)
	{
		Next();
		Debug.Log("Targeted something!");
		EventManager.OnTargetChanged -= OnTargetChanged;
		EventManager.OnEnemyKilled += OnEnemyKilled;

	}

	void OnEnemyKilled(Transform item)
	{
		TargetCount++;
		Debug.Log("Enemy Killed, total: " + TargetCount);
		// A threshold of 1 means the first kill advances the tutorial. The reset lets TargetCount
		// count special uses next.
		if (TargetCount >= 1)
		{
			Next();
			ShowPoweRups();
			EventManager.OnEnemyKilled -= OnEnemyKilled;
			TargetCount = 0;
			Debug.Log("All targets killed");

		}
	}

	/// <summary>
	/// TargetCount is reused as the special-use counter. The repair button stays hidden until
	/// ShowHealth, and both OnSpecial and ResetCount listen to the same event.
	/// </summary>
	void ShowPoweRups()
	{
		TargetCount = 0;
		GUIInputController.Instance.TurnOnByName("NewControls/Power-Ups");
		GUIInputController.Instance.TurnOffByName("NewControls/Power-Ups/Repair");
		GUIInputController.Instance.TurnOffByName("NewControls/Fire");
		EventManager.OnSpecialUsed += OnSpecial;
		EventManager.OnSpecialUsed += ResetCount;
		EventManager.OnTargetChanged += OnCheckTarget;
	}

	private void OnCheckTarget(Transform item)
	{
		target = item;
	}

	/// <summary>
	/// After each special use, the used type's stock is written back to the original count plus
	/// pickups. For example, a lent flamethrower with no pickups is set back to 1. This stays
	/// subscribed until OnDestroy, so repair uses are refilled too.
	/// </summary>
	private void ResetCount(SpecialType item1, int item2)
	{
		switch (item1)
		{
			case(SpecialType.Flamethrower):
				WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Flamethrower] = flamethrowerCount + pickupFlamethrower;
				break;
			case(SpecialType.Repair):
				WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Repair] = repairCount + pickupRepair;
				break;
			case(SpecialType.Airstrike):
				WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Airstrike] = airCount + pickupAir;
				break;
		}
	}

	/// <summary>
	/// The third special use of any type advances the tutorial and moves on to the health step.
	/// </summary>
	private void OnSpecial(SpecialType item1, int item2)
	{
		TargetCount++;
		if (TargetCount >= 3)
		{
			Next();
			EventManager.OnSpecialUsed -= OnSpecial;
			EventManager.OnTargetChanged -= OnCheckTarget;
			ShowHealth();
		}
	}


	void ShowHealth()
	{
		GUIInputController.Instance.TurnOnByName("NewControls/Fire");
		GUIInputController.Instance.TurnOnByName("Status");
		GUIInputController.Instance.TurnOnByName("NewControls/Power-Ups/Repair");

		// Health is dropped to half of StartHealth just before the repair button is shown.
		health.SetHealth(health.StartHealth * .5f);
		EventManager.OnSpecialUsed += OnRepair;

	}

	/// <summary>
	/// Other special types are ignored. The first repair use advances the tutorial and schedules
	/// the finish 4 s later.
	/// </summary>
	void OnRepair(SpecialType item1, int item2)
	{
		if (item1 == SpecialType.Repair)
		{
			EventManager.OnSpecialUsed -= OnRepair;
			Next();
			DOVirtual.DelayedCall(4f, CallFinish);
		}
	}

	void CallFinish()
	{
		Next();
		MissionEvents.ExternalCompleteMission();
		gameObject.SetActive(false);

	}

	private void Update()
	{
		// With StartHealth 100 and CurrentHealth 40, this calls RecoverHealth(50), and it repeats
		// every frame that health sits below half.
		if (health != null && health.CurrentHealth < health.StartHealth * .5f)
		{
			health.RecoverHealth(health.StartHealth * .5f);
		}
	}

	private void OnDestroy()
	{

		// Removing a handler that was never added does nothing in C#, so every possible
		// subscription is removed no matter which step was reached.
		EventManager.OnSpecialUsed -= OnRepair;
		EventManager.OnSpecialUsed -= OnSpecial;
		EventManager.OnSpecialUsed -= ResetCount;
		EventManager.OnTargetChanged -= OnCheckTarget;

		EventManager.OnTargetChanged -= OnTargetChanged;
		EventManager.OnEnemyKilled -= OnEnemyKilled;
		
		EventManager.OnPickup -= OnPickUp;
		EventManager.OnFireInput -= OnFired;
		// Lent charges are dropped here. For example, an empty airstrike stock with 2 pickups ends
		// at 0 + 2 = 2.
		WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Airstrike] =
			(AirWasEmtpy ? 0 : airCount) + pickupAir;
		WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Flamethrower] =
			(flamethrowerWasEmpty ? 0 : flamethrowerCount) + pickupFlamethrower;
		WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Repair] =
			(RepairWasEmtpy ? 0 : repairCount) + pickupRepair;

		WelbeVel.Singleton<Account>.Instance.IgnoreSave = false;//Disable quit without saving protection.
		WelbeVel.Singleton<Account>.Instance.Save();
	}

	void OnApplicationQuit()
	{
		// Applies the same restore as OnDestroy and clears IgnoreSave, but does not call Save
		// here.
		WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Airstrike] =
			(AirWasEmtpy ? 0 : airCount) + pickupAir;
		WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Flamethrower] =
			(flamethrowerWasEmpty ? 0 : flamethrowerCount) + pickupFlamethrower;
		WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Repair] =
			(RepairWasEmtpy ? 0 : repairCount) + pickupRepair;

		WelbeVel.Singleton<Account>.Instance.IgnoreSave = false;//Disable quit without saving protection.
	}
}
