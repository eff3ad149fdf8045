/*
 * Runs endless-mode waves: builds each wave's enemy list from a growing weight budget, spawns
 * enemies over time at free points near the player, and tracks kills and rewards. Awake sets up
 * difficulty state and spawn triggers, then Start begins the first wave. Each kill either ends the
 * wave or schedules more spawning. Clear or failure raises events whose animation-finished
 * callbacks open menus. LoadNextWave raises difficulty and restarts, while an emergency repair
 * restarts the same wave. The player must be registered through the event before spawning, because
 * spawn distances use its position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.UI;

public class EndlessManager : MonoBehaviour
{
	public static EndlessManager Instance;

	private const float SPAWN_TRIGGER_RADIUS = 8f;
	private const string ENEMY_SPAWNER_TAG = "VehicleTrigger";
	private const string ENEMY_DETECTION_TAG = "EnemyDetection";

	private const float EnemySpawnTime = 5f;
	private const int EnemyLimit = 5;
	/// <summary>
	/// Squared distances; spawns must lie roughly between 86.6 and 2236 units from the player.
	/// </summary>
	private const float SafetySpawnRangeSqr = 7500f;
	private const float MaxSpawnRangeSqr = 5000000f;

	public EndlessEnemy[] Enemies;
	public Transform SpawnsParent;

	private EnemySpawnLocation[] enemySpawnLocations;

	[Header ("Level Stats")]
	public float StartWeight;
	public float WeightIncreasePerLevel;
	public float ExponentialWeightIncrease;
	public int StatsIncreasePerLevel;

	[Header ("Editor Testing")]
	public int TestWave;

	[Header ("Resources")]
	public GameObject EnemyPrefab;

	[Header ("Special Spawns")]
	[Tooltip ("A boss will spawn after every X waves")]
	public int BossSpawnInterval;

	//ref for level changes globally available
	public int CurrentWave
	{
		get { return wave; }
	}

	//calculated every wave, as such, the kills recorded will be for that that wave
	public WaveStats CurrentWaveStats
	{
		get { return currentWaveStats; }
	}
	public WaveStats TotalWaveStats
	{
		get { return totalWaveStats; }
	}

	/// <summary>
	/// Enemies still to spawn this wave, in spawn order; index 0 is spawned next.
	/// </summary>
	List<EndlessEnemy> timeline = new List<EndlessEnemy> ();
	private float curWeight;
	private float weightIncrease;
	private int wave = 0;
	/// <summary>
	/// Count of spawned enemies still alive, capped by EnemyLimit during spawning.
	/// </summary>
	private int enemyCounter = 0;
	private float statsModifier;
	private Player player;
	private int nextBossWave;
	/// <summary>
	/// Allows one emergency repair per run; reset only in Awake.
	/// </summary>
	private bool usedRevive = false;

	private WaveStats currentWaveStats;
	private WaveStats totalWaveStats;

	private void OnEnable ()
	{		
		// Static access point, set on each enable.
		Instance = this;
		EventManager.OnEnemyKilled += EventManager_OnEnemyKilled;
		EventManager.OnRegisterPlayer += EventManager_OnRegisterPlayer;
		EventManager.OnPlayerKilled += EventManager_OnPlayerKilled;
		EventManager.OnWaveClearAnimationFinished += EventManager_OnWaveClearAnimationFinished;
		EventManager.OnWaveFailAnimationFinished += EventManager_OnWaveFailAnimationFinished;
		EventManager.OnEmergencyRepairShip += EventManager_OnEmergencyRepairShip;
	}
	private void OnDisable ()
	{
		EventManager.OnEnemyKilled -= EventManager_OnEnemyKilled;
		EventManager.OnRegisterPlayer -= EventManager_OnRegisterPlayer;
		EventManager.OnPlayerKilled -= EventManager_OnPlayerKilled;
		EventManager.OnWaveClearAnimationFinished -= EventManager_OnWaveClearAnimationFinished;
		EventManager.OnWaveFailAnimationFinished -= EventManager_OnWaveFailAnimationFinished;
		EventManager.OnEmergencyRepairShip -= EventManager_OnEmergencyRepairShip;
	}

	private void Awake ()
	{
		curWeight = StartWeight;
		weightIncrease = WeightIncreasePerLevel;
		statsModifier = 1;

		// In the editor, replays the per-wave increments TestWave times so testing can start at a
		// later wave's difficulty.
		if (Application.isEditor)
		{
			wave = TestWave;
			for (int i = 0; i < wave; i++)
			{
				curWeight += weightIncrease;
				weightIncrease += ExponentialWeightIncrease;
				// 100 / StatsIncreasePerLevel is integer division: 10 gives +0.1 per wave, but 30
				// gives 100/30 = 3, so +0.333.
				statsModifier += 1f / (100 / StatsIncreasePerLevel);
			}
		}
		else
		{
			wave = 1;
		}

		enemyCounter = 0;
		nextBossWave = BossSpawnInterval;
		usedRevive = false;

		enemySpawnLocations = new EnemySpawnLocation[SpawnsParent.childCount];

		for (int i = 0; i < enemySpawnLocations.Length; i++)
		{
			enemySpawnLocations[i] = new EnemySpawnLocation (SpawnsParent.GetChild (i));
			// Each child of SpawnsParent gets a trigger of radius 8 on the VehicleTrigger layer;
			// its IsEmpty state later keeps enemies from spawning on occupied points.
			enemySpawnLocations[i].TriggerObject = enemySpawnLocations[i].SpawnLocation.gameObject.AddComponent<TriggerObject> ();
			enemySpawnLocations[i].TriggerObject.SetRadius (SPAWN_TRIGGER_RADIUS);
			enemySpawnLocations[i].TriggerObject.SetLayer (LayerMask.NameToLayer (ENEMY_SPAWNER_TAG));
		}

		totalWaveStats = new WaveStats ();
	}

	private void Start ()
	{
		StartWave ();
	}

	private void EventManager_OnEmergencyRepairShip ()
	{
		// Spends one repair special, then resets the scene state and restarts the current wave
		// without calling NextWave.
		EventManager.SpecialUsed (SpecialType.Repair, 1);

		WelbeVel.Singleton<LoadInScenes>.Instance.ReloadAnimationScenes ();

		ResetPlayer ();
		ResetProjectiles ();
		ClearEnemies ();
		StartWave ();
	}

	private void EventManager_OnWaveClearAnimationFinished ()
	{
		MenuManager.Instance.OpenMenu ("WaveComplete", false, true);
	}

	private void EventManager_OnWaveFailAnimationFinished ()
	{
		MenuManager.Instance.OpenMenu ("EndofEndless", false, true);
	}

	private void EventManager_OnPlayerKilled ()
	{
		// The first death offers an emergency repair; any later death fails the wave.
		if (!usedRevive)
		{
			MenuManager.Instance.OpenMenu ("EmergencyRepair", false, true);
			usedRevive = true;
		}
		else
		{
			WaveFailed ();
		}
	}

	/// <summary>
	/// Same revive offer as on player death, but reports whether the offer was made.
	/// </summary>
	public bool CheckRevive()
	{
		if (!usedRevive)
		{
			MenuManager.Instance.OpenMenu ("EmergencyRepair", false, true);
			usedRevive = true;
			return true;
		}

		return false;
	}

	private void EventManager_OnEnemyKilled (Transform item)
	{
		// Clamped so extra kill events cannot drive the count negative.
		enemyCounter = Mathf.Max (0, enemyCounter - 1);

		currentWaveStats.Kills++;

		// The wave ends only when no counted enemies remain and nothing is left to spawn.
		// Otherwise another spawn chain starts, so several chains can run at once.
		if (enemyCounter <= 0 && timeline.Count == 0)
		{
			WaveFinished ();
		}
		else
		{
			StartCoroutine (SpawnEnemies ());
		}
	}

	private void EventManager_OnRegisterPlayer (Transform item)
	{
		player = item.GetComponent<Player> ();
	}

	public void LoadNextWave ()
	{
		// Restores normal time flow before restarting.
		Time.timeScale = 1;

		WelbeVel.Singleton<LoadInScenes>.Instance.ReloadAnimationScenes ();

		ResetPlayer ();
		ResetProjectiles ();
		ClearEnemies ();

		NextWave ();
		StartWave ();
	}
	
	public void NextWave ()
	{
		curWeight += weightIncrease;
		weightIncrease += ExponentialWeightIncrease;
		statsModifier += 1f / (100 / StatsIncreasePerLevel);
		wave++;
	}
	private void StartWave ()
	{
		currentWaveStats = new WaveStats ();
		timeline.Clear ();
		// Greedy fill: walk down from the strongest unlocked enemy, adding each one that fits.
		// Wrap back to the top until even Enemies[0] no longer fits. With weights [1,2,4] and
		// budget 7, this yields 4, 2, 1.
		int weight = (int)curWeight;
		int highEn = GetHighestPossibleEnemy ();

		int curEnemyIndex = highEn;

		while (weight > 0)
		{
			//If we can, do enemy
			if (Enemies[curEnemyIndex].Weight <= weight)
			{
				timeline.Add (Enemies[curEnemyIndex]);
				weight -= Enemies[curEnemyIndex].Weight;
			}

			//Lower the enemytype for the next round
			curEnemyIndex--;


			//For safety, check if we are grabbing a valid enemy
			if (curEnemyIndex < 0)
			{
				//if were not even grabbing the first enemy, just end it
				if (Enemies[0].Weight > weight)
				{
					break;
				}
				else
				{
					//Start filling the weight with the highest possible enemy
					curEnemyIndex = highEn;
				}
			}
		}

		//Bosses spawn, not fill enemies, so add this item on top
		if (wave == nextBossWave)
		{
			nextBossWave += BossSpawnInterval;
			if (highEn + 1 < Enemies.Length)
			{
				timeline.Add (Enemies[highEn + 1]);
			}
		}

		StartCoroutine (SpawnEnemies ());

		EventManager.WaveStart (wave);
	}

	IEnumerator SpawnEnemies ()
	{
		// Every call waits 5 s first. It then tries up to 4 random spawn points that are free and
		// within the distance band; if none succeed, nothing spawns this round.
		yield return new WaitForSeconds (EnemySpawnTime);
		if (enemyCounter < EnemyLimit && timeline.Count != 0)
		{
			int index = 0;
			Transform newPos = null;
			while (newPos == null && index < 4)
			{
				int random = UnityEngine.Random.Range (0, enemySpawnLocations.Length);
				float dis = (enemySpawnLocations[random].SpawnLocation.position - player.transform.position).sqrMagnitude;
				if (enemySpawnLocations[random].TriggerObject.IsEmpty && dis > SafetySpawnRangeSqr && dis < MaxSpawnRangeSqr)
				{
					newPos = enemySpawnLocations[random].SpawnLocation;
				}
				else
				{
					index++;
				}
			}


			if (newPos != null)
			{
				EndlessAI sc = Instantiate (EnemyPrefab, newPos.position, newPos.rotation, transform).GetComponent<EndlessAI> ();
				// Instantiated under this object, then detached, so its lifetime is not tied to
				// the manager.
				sc.transform.SetParent (null);
				// The last argument turns true once the wave is at least 5 past the enemy's start
				// level, for example start level 3 from wave 8.
				sc.SetEnemy (timeline[0].Type, statsModifier, timeline[0].StartLevel + 5 <= wave);
				timeline.RemoveAt (0);
				enemyCounter++;
			}
		}
		// Keeps rescheduling itself every 5 s while below the limit, even when the timeline is
		// empty.
		if (enemyCounter < EnemyLimit)
			StartCoroutine (SpawnEnemies ());
	}

	private void ClearEnemies ()
	{
		// Destroys every object tagged Enemy, and also empties the timeline and live counter so no
		// leftover spawns carry into the next wave.
		var enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		foreach (GameObject item in enemies)
		{
			Destroy (item);
		}
		timeline.Clear ();
		enemyCounter = 0;
	}

	public void ResetPlayer ()
	{
		player.transform.position = FindObjectOfType<PlayerSpawner> ().transform.position; ;
		player.ResetSpeed ();
		player.ResetFlag ();
		EventManager.UpdateSteeringInput (0);
		EventManager.UpdateThrottleInput (0);
	}

	private void ResetProjectiles ()
	{
		var projectiles = FindObjectsOfType<Projectile> ();
		foreach (Projectile item in projectiles)
		{
			item.DoSelfDestruct ();
		}
	}

	private void WaveFinished ()
	{
		Debug.Log ("Finished!");
		FetchStats ();
		EventManager.WaveClear (wave);
	}

	private void WaveFailed ()
	{
		Debug.Log ("Failed!");
		FetchStats ();
		EventManager.WaveFailed (wave);
	}

	void FetchStats ()
	{
		// GameStats values are run totals, so subtracting what earlier waves already recorded
		// gives this wave's share.
		currentWaveStats.KillRewards = GameStats.Instance.UnitsDestroyed - totalWaveStats.KillRewards;
		currentWaveStats.ItemDropsSoft = GameStats.Instance.TotalPickedUpCash - totalWaveStats.ItemDropsSoft;
		currentWaveStats.ItemDropsHard = GameStats.Instance.TotalPickedUpGold - totalWaveStats.ItemDropsHard;

		// Wave 4 pays 125 + 4 × 25 = 225.
		currentWaveStats.WaveRewardsSoft = 125 + (wave * 25);
		currentWaveStats.WaveRewardsHard = 1;

		totalWaveStats.Kills += currentWaveStats.Kills;
		totalWaveStats.KillRewards += currentWaveStats.KillRewards;
		totalWaveStats.WaveRewardsSoft += currentWaveStats.WaveRewardsSoft;
		totalWaveStats.WaveRewardsHard += currentWaveStats.WaveRewardsHard;
		totalWaveStats.ItemDropsSoft += currentWaveStats.ItemDropsSoft;
		totalWaveStats.ItemDropsHard += currentWaveStats.ItemDropsHard;
	}

	private int GetHighestPossibleEnemy ()
	{
		// Returns the highest index whose start level is reached, which assumes Enemies is ordered
		// by strength. Falls back to 0 when none is unlocked.
		for (int i = Enemies.Length - 1; i > -1; i--)
		{
			if (Enemies[i].StartLevel <= wave)
			{
				return i;
			}
		}

		return 0;
	}

	public void GetWeightValues (out float startWeight, out float weightIncreasePerLevel, out float exponentialWeightIncrease)
	{
		startWeight = StartWeight;
		weightIncreasePerLevel = WeightIncreasePerLevel;
		exponentialWeightIncrease = ExponentialWeightIncrease;
	}

	[Serializable]
	public class EndlessEnemy
	{
		public TankType Type;
		public int StartLevel;
		public int Weight = 1;
	}

	[Serializable]
	public class WaveStats
	{
		public int Kills;
		public int KillRewards;
		public int WaveRewardsSoft;
		public int WaveRewardsHard;
		public float ItemDropsSoft;
		public float ItemDropsHard;
	}

	class EnemySpawnLocation
	{
		public Transform SpawnLocation;
		public TriggerObject TriggerObject;

		public EnemySpawnLocation (Transform _spawnLocation)
		{
			this.SpawnLocation = _spawnLocation;
		}
	}
}
