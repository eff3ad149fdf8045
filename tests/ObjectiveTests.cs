/*
 * Checks the battle systems: special powers, pickups, mission objectives and their conditions, and
 * the tutorials. Some tests run full scenes through Game.Start and StartSpecialMission or
 * StartMission, which press "StartBattle". Others build conditions and objectives in code on new
 * GameObjects and drive them through the static EventManager and MissionEvents calls. Handlers
 * added to MissionEvents are removed in finally blocks, so later tests in the process don't
 * receive them. Time moves forward only through EngineLoop.Run and RunFrame, so each assertion
 * about a timer rests on the seconds run before it.
 */
using System.Collections.Generic;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test drives one mission rule through events and frames and then checks the counts,
	/// texts and saved state that follow.
	/// </summary>
	public class ObjectiveTests
	{
		static void Click(string name)
		{
			Assert.True(Program.Click(name), "no active " + name);
		}

		static string Text(string name)
		{
			return GameObject.Find(name).GetComponent<Text>().text;
		}

		/// <summary>
		/// Counts the scene objects whose name matches exactly, e.g. "Aircraft(Clone)" for each
		/// spawned aircraft. FindObjectsOfType returns only active objects.
		/// </summary>
		static int Count(string name)
		{
			return System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == name).Length;
		}

		/// <summary>
		/// Special mission 1 loaded behind the loading screen and started.
		/// </summary>
		static void StartSpecialMission()
		{
			Game.Start();
			// The special mission must be chosen before the loading screen starts the special
			// scenes. One second of frames loads them, and then StartBattle begins the battle.
			EventManager.SetSpecialMission(1);
			LoadInScenes.Instance.StartScenesSpecial();
			EngineLoop.Run(1f);
			Click("StartBattle");
		}

		/// <summary>
		/// Collects the message of every exception Unity logs from this point on. Tests use it to
		/// check that nothing threw inside engine callbacks. The handler is not removed.
		/// </summary>
		static List<string> CaughtExceptions()
		{
			List<string> caught = new List<string>();
			Application.logMessageReceived += (message, stack, type) =>
			{
				if(type == LogType.Exception)
				{
					caught.Add(message);
				}
			};
			return caught;
		}

		/// <summary>
		/// 600 cash buys one airstrike at 500. The second buy is refused and 100 is left. After 3 s
		/// the use goes through and one aircraft spawns. Four seconds later its homing missile drop
		/// is firing.
		/// </summary>
		[Fact]
		public void PowersAreBoughtSpentRefusedWithARefundAndUsed()
		{
			StartSpecialMission();
			Dictionary<SpecialType, int> powers = Account.Instance.SpecialPowerAmounts;
			Account.Instance.SoftCurrency = 600;

			Click("BuyAirstrikeButton");
			Click("BuyAirstrikeButton");
			Assert.Equal(1, powers[SpecialType.Airstrike]);
			Assert.Equal(100, Account.Instance.SoftCurrency);
			Assert.Equal("1", Text("AirstrikeCount"));

			// Within the 3 s after the battle starts the airstrike is refused and its charge refunded.
			Click("Airstrike");
			Assert.Equal(1, powers[SpecialType.Airstrike]);
			Assert.Equal("1", Text("AirstrikeCount"));
			Assert.Equal(0, Count("Aircraft(Clone)"));

			EngineLoop.Run(3f);
			Click("Airstrike");
			Assert.Equal(0, powers[SpecialType.Airstrike]);
			Assert.Equal("0", Text("AirstrikeCount"));
			Assert.Equal(1, Count("Aircraft(Clone)"));
			EngineLoop.Run(4f);
			Assert.True(Object.FindObjectOfType<HomingMissileDrop>().IsFiring);

			// With no charge left a click does nothing.
			Click("Airstrike");
			Assert.Equal(0, powers[SpecialType.Airstrike]);
			Assert.Equal(1, Count("Aircraft(Clone)"));
		}

		/// <summary>
		/// Two charges: the first use spends one. A second use while the flame still burns is
		/// refunded and leaves 1. After 10.5 s the flame has ended, and the third use spends the
		/// last charge.
		/// </summary>
		[Fact]
		public void FlamethrowerUsedWhileBurningIsRefunded()
		{
			StartSpecialMission();
			Dictionary<SpecialType, int> powers = Account.Instance.SpecialPowerAmounts;
			powers[SpecialType.Flamethrower] = 2;

			Click("Flamethrower");
			Assert.Equal(1, powers[SpecialType.Flamethrower]);
			Click("Flamethrower");
			Assert.Equal(1, powers[SpecialType.Flamethrower]);
			EngineLoop.Run(10.5f);
			Click("Flamethrower");
			Assert.Equal(0, powers[SpecialType.Flamethrower]);
		}

		/// <summary>
		/// Half of StartHealth is taken away, and one repair charge restores all of it.
		/// </summary>
		[Fact]
		public void RepairRestoresTheDamagedShip()
		{
			StartSpecialMission();
			Account.Instance.SpecialPowerAmounts[SpecialType.Repair] = 1;
			PlayerHealth health = GameObject.FindWithTag("Player").GetComponent<PlayerHealth>();
			health.Damage(health.StartHealth / 2);

			Click("Repair");
			Assert.Equal(0, Account.Instance.SpecialPowerAmounts[SpecialType.Repair]);
			Assert.Equal(health.StartHealth, health.CurrentHealth);
		}

		/// <summary>
		/// Each pickup kind is spawned alone at the player's position and must be collected within
		/// 0.5 s, so no clone is left. Together they give 200 cash, 5 gold, one airstrike and a
		/// speed boost, read by reflection from the private speedIncrease field. After 10 s the
		/// boost is 0 again.
		/// </summary>
		[Fact]
		public void PickupsCreditTheirKindAndTheSpeedBoostEnds()
		{
			StartSpecialMission();
			Transform player = GameObject.FindWithTag("Player").transform;
			PickupSpawner spawner = Object.FindObjectOfType<PickupSpawner>();
			Pickup[] kinds = spawner.Pickups;
			Ship ship = player.GetComponent<Ship>();
			System.Reflection.FieldInfo boost = typeof(Ship).GetField("speedIncrease", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

			foreach(Pickup kind in kinds)
			{
				spawner.Pickups = new[] { kind };
				EventManager.DropPickup(player.position);
				EngineLoop.Run(0.5f);
				Assert.Equal(0, Count(kind.Type + "Pickup(Clone)"));
			}
			Assert.Equal(200f, GameStats.Instance.TotalPickedUpCash);
			Assert.Equal(5f, GameStats.Instance.TotalPickedUpGold);
			Assert.Equal(1, Account.Instance.SpecialPowerAmounts[SpecialType.Airstrike]);
			Assert.True((float)boost.GetValue(ship) > 0f);
			Assert.StartsWith("+0.5 Speed", Text("PickupMessageText"));

			EngineLoop.Run(10f);
			Assert.Equal(0f, (float)boost.GetValue(ship));
		}

		/// <summary>
		/// Sinking the first destructible (the boss panel is shown) completes objective 0 and moves
		/// to index 1, which shows the harbour marker. Moving the player onto "SpecialDestination"
		/// completes the mission. After 5 s it is recorded at the current difficulty.
		/// </summary>
		[Fact]
		public void SpecialMissionObjectivesCompleteInTurnAndUnlockTheNext()
		{
			StartSpecialMission();
			List<string> caught = CaughtExceptions();
			SpecialMission mission = Object.FindObjectOfType<SpecialMission>();
			int objectivesDone = 0;
			bool complete = false;
			MissionEvents.Event onObjective = () => objectivesDone++;
			MissionEvents.Event onComplete = () => complete = true;
			MissionEvents.OnObjectiveComplete += onObjective;
			MissionEvents.OnSpecialMissionComplete += onComplete;
			try
			{
				Assert.Equal(0, mission.CurrentObjectiveIndex);
				Assert.True(LevelManager.Instance.UnlockedSpecialMissions >= LoadInScenes.Instance.CurrentSpecialMission);
				Transform target = Object.FindObjectOfType<MissionDestructibles>().DestructibleItems[0];
				Assert.True(GameObject.Find("BossPanel").activeInHierarchy);
				target.GetComponent<Health>().Damage(10000);
				EngineLoop.Run(0.5f);
				Assert.Equal(1, objectivesDone);
				Assert.Equal(1, mission.CurrentObjectiveIndex);
				Assert.True(GameObject.Find("HarbourMarker").activeInHierarchy);

				GameObject.FindWithTag("Player").transform.position = GameObject.Find("SpecialDestination").transform.position;
				EngineLoop.Run(0.5f);
				Assert.True(complete);
				EngineLoop.Run(5f);
				// The victory records the special mission as done at its difficulty.
				Assert.True(LevelManager.IsSpecialMissionCompleted(1, LoadInScenes.Instance.Difficulty));

				// The player lost after the mission is won changes nothing.
				EventManager.PlayerKilled();
				EngineLoop.Run(0.5f);
				Assert.Empty(caught);
			}
			finally
			{
				MissionEvents.OnObjectiveComplete -= onObjective;
				MissionEvents.OnSpecialMissionComplete -= onComplete;
			}
		}

		/// <summary>
		/// A group of targets on a live object, as a mission scene holds it.
		/// </summary>
		static MissionDestructibles Group(int count)
		{
			MissionDestructibles group = new GameObject("Targets").AddComponent<MissionDestructibles>();
			group.DestructibleItems = new Transform[count];
			for(int i = 0; i < count; i++)
			{
				group.DestructibleItems[i] = new GameObject("Target" + i).transform;
			}
			return group;
		}

		/// <summary>
		/// Begins an objective of the given conditions; the result is "success", "fail" or null.
		/// </summary>
		static MissionObjective Begin(string[] result, params ObjectiveConditionData[] conditions)
		{
			// MissionObjective.Begin takes a global objective by ref, so an empty one is made and
			// begun first. The one-element array lets the handlers write a result that the caller
			// reads after the events fire.
			GlobalMissionObjective global = new GlobalMissionObjective(new List<ObjectiveConditionData>());
			global.Begin();
			MissionObjective objective = new MissionObjective { ObjectiveConditionData = new List<ObjectiveConditionData>(conditions) };
			objective.ObjectiveSuccess += () => result[0] = "success";
			objective.ObjectiveFail += () => result[0] = "fail";
			objective.Begin(ref global);
			return objective;
		}

		[Fact]
		public void CampaignMissionIsWonOnceItsEnemyShipsAreSunk()
		{
			Game.Start();
			StartMission(2);
			for(int i = 0; i < 5 && Program.Click("DialogueBox"); i++)
			{
			}
			int completed = 0;
			MissionEvents.Event count = () => completed++;
			MissionEvents.OnMissionComplete += count;
			Enemy[] enemies = Object.FindObjectsOfType<Enemy>();
			Assert.Equal(2, enemies.Length);

			enemies[0].GetComponent<Health>().Damage(100000);
			EngineLoop.Run(0.5f);
			Assert.Equal(0, completed);
			enemies[1].GetComponent<Health>().Damage(100000);
			EngineLoop.Run(0.5f);
			MissionEvents.OnMissionComplete -= count;
			Assert.Equal(1, completed);
		}

		/// <summary>
		/// The kill before Begin still counts: 1 earlier plus item 1 gives "2/3" in orange, and the
		/// bystander adds nothing. Item 2 reaches 3 and succeeds.
		/// </summary>
		[Fact]
		public void DestroyTargets_CountsEarlierKillsScalesWithDifficultyAndFailsWhenTheConvoyArrives()
		{
			Game.Start();
			EventManager.SetDifficulty(2);
			MissionDestructibles group = Group(4);
			EventManager.EnemyKilled(group.DestructibleItems[0]);
			string[] result = new string[1];
			MissionObjective objective = Begin(result, new ObjectiveConditionData { ConditionType = ConditionType.DestroyTargets, Destructibles = new[] { group }, RequiredTargets = 2 });
			DestroyTargetsCondition condition = (DestroyTargetsCondition)objective.objectiveConditions[0];

			// 2 targets at difficulty 2 are 3, one of them already sunk.
			Assert.Equal(3u, condition.requiredTargets);
			EventManager.EnemyKilled(group.DestructibleItems[1]);
			EventManager.EnemyKilled(new GameObject("Bystander").transform);
			Assert.Null(result[0]);
			Assert.Equal("<color=orange>2/3</color>", condition.GetSuffix()[0]);
			EventManager.EnemyKilled(group.DestructibleItems[2]);
			Assert.Equal("success", result[0]);

			// Per group: each group needs its own count; a convoy that reaches its waypoint fails it.
			ConvoyObjective convoy = new GameObject("Convoy").AddComponent<ConvoyObjective>();
			convoy.DestructibleItems = new[] { new GameObject("Truck").transform };
			GameObject waypoint = new GameObject("Waypoint");
			waypoint.transform.SetParent(convoy.transform);
			waypoint.AddComponent<TriggerObject>();
			// Disabling and enabling again gives the component's enable handling another run now
			// that the waypoint child exists.
			convoy.enabled = false;
			convoy.enabled = true;
			MissionDestructibles other = Group(1);
			EventManager.SetDifficulty(0);
			result[0] = null;
			// The other group's single kill meets its own count, but the convoy group still needs
			// one, so there is no result yet.
			Begin(result, new ObjectiveConditionData { ConditionType = ConditionType.DestroyTargets, Destructibles = new MissionDestructibles[] { convoy, other }, RequiredTargets = 1, UseSeperateRequiredTargets = true, GroupRequiredTargets = new uint[] { 1, 1 } });
			EventManager.EnemyKilled(other.DestructibleItems[0]);
			Assert.Null(result[0]);
			GameObject truck = convoy.DestructibleItems[0].gameObject;
			// The truck and the waypoint both sit at the origin. With a Rigidbody and a collider,
			// one physics frame lets the truck touch the waypoint's trigger, which counts as the
			// convoy arriving and fails the objective.
			truck.AddComponent<Rigidbody>().useGravity = false;
			truck.AddComponent<SphereCollider>();
			EngineLoop.RunFrame(0.05f);
			Assert.Equal("fail", result[0]);
		}

		/// <summary>
		/// One frame after the ally joins a group, a radar blip appears. 40 damage leaves the
		/// convoy bar at 0.6, which puts full health at 100. The remaining 60 sinks the tanker,
		/// counts it destroyed and removes the blip's Image.
		/// </summary>
		[Fact]
		public void AnAllyShowsOnTheRadarAndTheConvoyBarAndIsCountedLostWhenSunk()
		{
			StartSpecialMission();
			Assert.False(Active("ConvoyBar"));
			GameObject tanker = new GameObject("Tanker");
			Health health = tanker.AddComponent<Health>();
			tanker.AddComponent<Ally>();
			MissionDestructibles allies = new GameObject("Allies").AddComponent<MissionDestructibles>();
			allies.DestructibleItems = new[] { tanker.transform };
			EngineLoop.RunFrame(0.05f);
			GameObject blip = GameObject.Find("AllyBlip(Clone)");
			Assert.NotNull(blip);

			health.Damage(40);
			Assert.Equal(0.6f, GameObject.Find("ConvoyHealth").GetComponent<Image>().fillAmount, 3);
			health.Damage(60);
			EngineLoop.RunFrame(0.05f);
			Assert.Equal(1u, allies.DestroyedItems);
			// Unity's == treats a destroyed component as null, so this also holds after the Image
			// is destroyed.
			Assert.True(blip.GetComponent<Image>() == null);
		}

		/// <summary>
		/// Protecting 2 of 2 allies fails as soon as one is lost, leaving 1, and a bystander's loss
		/// is ignored. The 1 s limit still has 0.4 s left after 0.6 s, yet it reads "00:00". It
		/// fails only after 1.2 s, when it also counts as complete.
		/// </summary>
		[Fact]
		public void ProtectTargets_FailsWhenTooFewAreLeft_TimeLimitEndsAtZero_EnableObjectsWaitsForTheClear()
		{
			Game.Start();
			MissionDestructibles allies = Group(2);
			string[] result = new string[1];
			Begin(result, new ObjectiveConditionData { ConditionType = ConditionType.ProtectTargets, Destructibles = new[] { allies }, RequiredTargets = 2 });
			EventManager.AllyKilled(new GameObject("Bystander").transform);
			Assert.Null(result[0]);
			EventManager.AllyKilled(allies.DestructibleItems[1]);
			Assert.Equal("fail", result[0]);

			result[0] = null;
			MissionObjective timed = Begin(result, new ObjectiveConditionData { ConditionType = ConditionType.TimeLimit, TimeLimit = 1f });
			EngineLoop.RunFrame(0.6f);
			timed.UpdateObjective();
			Assert.Null(result[0]);
			Assert.Equal(0, timed.ObjectiveConditionCompleteCount());
			Assert.Equal(" <color=red>00:00</color>", timed.objectiveConditions[0].GetSuffix()[0]);
			EngineLoop.RunFrame(0.6f);
			timed.UpdateObjective();
			Assert.Equal("fail", result[0]);
			Assert.Equal(1, timed.ObjectiveConditionCompleteCount());
			result[0] = null;
			timed = Begin(result, new ObjectiveConditionData { ConditionType = ConditionType.TimeLimit, TimeLimit = 0.5f, SuccessOnZero = true });
			EngineLoop.RunFrame(0.6f);
			timed.UpdateObjective();
			Assert.Equal("success", result[0]);
			// A success-on-zero timer heard only for its failure reports none at zero.
			result[0] = null;
			// The second argument turns on success at zero, like SuccessOnZero above. Only failure
			// events are subscribed, so reaching zero reports nothing here.
			TimeLimitCondition timer = new TimeLimitCondition(0.5f, true);
			timer.GlobalConditionFail += () => result[0] = "fail";
			timer.ConditionFail += () => result[0] = "fail";
			timer.Begin();
			EngineLoop.RunFrame(0.6f);
			timer.UpdateCondition();
			Assert.Null(result[0]);

			result[0] = null;
			GameObject reinforcements = new GameObject("Reinforcements");
			reinforcements.SetActive(false);
			// Begin activates the listed object at once, but the condition succeeds only when
			// MissionEvents.ClearEnableGameObjectsCondition is raised.
			Begin(result, new ObjectiveConditionData { ConditionType = ConditionType.EnableGameObjects, EnableGameObjects = new[] { reinforcements }, ObjectiveDescriptionKey = "Meet the fleet" });
			Assert.True(reinforcements.activeSelf);
			Assert.Null(result[0]);
			MissionEvents.ClearEnableGameObjectsCondition();
			Assert.Equal("success", result[0]);
		}

		/// <summary>
		/// Truck 0 arrives before any condition begins and counts for none. Sinking truck 3 wins
		/// "sunk". Truck 1's arrival then raises both the normal and the global event of protect
		/// and destroy, so each count reaches 2. Truck 2 changes nothing, and "sunk" stays at 1.
		/// </summary>
		[Fact]
		public void ConvoyArrivalsCountOnlyWhileTheConditionRunsAndEndItOnce()
		{
			Game.Start();
			ConvoyObjective convoy = new GameObject("Convoy").AddComponent<ConvoyObjective>();
			convoy.DestructibleItems = new[] { new GameObject("Truck0").transform, new GameObject("Truck1").transform, new GameObject("Truck2").transform, new GameObject("Truck3").transform };
			GameObject waypoint = new GameObject("Waypoint");
			waypoint.transform.SetParent(convoy.transform);
			waypoint.AddComponent<TriggerObject>();
			convoy.enabled = false;
			convoy.enabled = true;
			ProtectTargetsCondition protect = new ProtectTargetsCondition(new MissionDestructibles[] { convoy }, 1);
			DestroyTargetsCondition destroy = new DestroyTargetsCondition(new MissionDestructibles[] { convoy }, 1, false, null);
			int successes = 0;
			int fails = 0;
			protect.ConditionSuccess += () => successes++;
			protect.GlobalConditionSuccess += () => successes++;
			destroy.ConditionFail += () => fails++;
			destroy.GlobalConditionFail += () => fails++;
			// A condition won by sinking a truck fails on no later arrival.
			DestroyTargetsCondition sunk = new DestroyTargetsCondition(new MissionDestructibles[] { convoy }, 1, false, null);
			int sunkResults = 0;
			sunk.ConditionSuccess += () => sunkResults++;
			sunk.ConditionFail += () => sunkResults--;
			System.Action<int> arrive = (truck) =>
			{
				GameObject item = convoy.DestructibleItems[truck].gameObject;
				item.AddComponent<Rigidbody>().useGravity = false;
				item.AddComponent<SphereCollider>();
				EngineLoop.RunFrame(0.05f);
			};

			// A truck in port before the conditions run counts for neither.
			arrive(0);
			Assert.Equal(0, successes);
			Assert.Equal(0, fails);
			sunk.Begin();
			EventManager.EnemyKilled(convoy.DestructibleItems[3]);
			Assert.Equal(1, sunkResults);
			protect.Begin();
			destroy.Begin();
			arrive(1);
			Assert.Equal(2, successes);
			Assert.Equal(2, fails);
			arrive(2);
			Assert.Equal(2, successes);
			Assert.Equal(2, fails);
			Assert.Equal(1, sunkResults);
		}

		/// <summary>
		/// The objective has no conditions of its own and succeeds when the shared global condition
		/// does. A GlobalIndex of -1 makes Begin throw exactly System.Exception, since
		/// Assert.Throws does not accept derived types.
		/// </summary>
		[Fact]
		public void GlobalCondition_IsSharedByTheObjectivesThatSubscribe_AndNeedsAnIndex()
		{
			Game.Start();
			MissionDestructibles group = Group(1);
			GlobalMissionObjective global = new GlobalMissionObjective(new List<ObjectiveConditionData> { new ObjectiveConditionData { ConditionType = ConditionType.DestroyTargets, Destructibles = new[] { group }, RequiredTargets = 1 } });
			global.Begin();
			string result = null;
			MissionObjective objective = new MissionObjective { ObjectiveConditionData = new List<ObjectiveConditionData> { new ObjectiveConditionData { ConditionType = ConditionType.SubscribeToGlobal, GlobalIndex = 0 } } };
			objective.ObjectiveSuccess += () => result = "success";
			objective.Begin(ref global);
			EventManager.EnemyKilled(group.DestructibleItems[0]);
			Assert.Equal("success", result);

			MissionObjective unset = new MissionObjective { ObjectiveConditionData = new List<ObjectiveConditionData> { new ObjectiveConditionData { ConditionType = ConditionType.SubscribeToGlobal, GlobalIndex = -1 } } };
			Assert.Throws<System.Exception>(() => unset.Begin(ref global));
		}

		/// <summary>
		/// A special mission of one objective that the clear event completes.
		/// </summary>
		static SpecialMission NewSpecialMission()
		{
			// The object stays inactive while the private Data and Objectives fields are set by
			// reflection. That way the mission's activation code, and the frame run after it, see
			// them filled in.
			GameObject go = new GameObject("SpecialMission");
			go.SetActive(false);
			SpecialMission mission = go.AddComponent<SpecialMission>();
			typeof(SpecialMission).GetField("Data", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(mission, ScriptableObject.CreateInstance<SpecialMissionDataObject>());
			MissionObjective objective = new MissionObjective { ObjectiveConditionData = new List<ObjectiveConditionData> { new ObjectiveConditionData { ConditionType = ConditionType.EnableGameObjects, EnableGameObjects = new GameObject[0] } } };
			typeof(SpecialMission).GetField("Objectives", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(mission, new List<MissionObjective> { objective });
			go.SetActive(true);
			EngineLoop.RunFrame(0.1f);
			return mission;
		}

		/// <summary>
		/// The first mission is won through the clear event, so the player's death after it counts
		/// no failure. The second mission hears both a death and an external fail but reports a
		/// single failure, and no exception is logged.
		/// </summary>
		[Fact]
		public void SpecialMission_FailsOnceAndNotAfterItIsWon()
		{
			Game.Start();
			List<string> caught = CaughtExceptions();
			int fails = 0;
			int wins = 0;
			MissionEvents.Event onFail = () => fails++;
			MissionEvents.Event onWin = () => wins++;
			MissionEvents.OnMissionFail += onFail;
			MissionEvents.OnSpecialMissionComplete += onWin;
			try
			{
				SpecialMission won = NewSpecialMission();
				MissionEvents.ClearEnableGameObjectsCondition();
				EventManager.PlayerKilled();
				Assert.Equal(1, wins);
				Assert.Equal(0, fails);
				Object.Destroy(won.gameObject);

				NewSpecialMission();
				EventManager.PlayerKilled();
				MissionEvents.ExternalFailMission();
				EngineLoop.RunFrame(0.1f);
				Assert.Equal(1, fails);
				Assert.Empty(caught);
			}
			finally
			{
				MissionEvents.OnMissionFail -= onFail;
				MissionEvents.OnSpecialMissionComplete -= onWin;
			}
		}

		/// <summary>
		/// GameObject.Find returns only active objects, so a hidden page counts as absent.
		/// </summary>
		static bool Active(string name)
		{
			return GameObject.Find(name) != null;
		}

		/// <summary>
		/// Campaign mission number loaded behind the loading screen and started.
		/// </summary>
		static void StartMission(int number)
		{
			EventManager.SetMission(number);
			LoadInScenes.Instance.StartScenes();
			EngineLoop.Run(1f);
			Click("StartBattle");
		}

		/// <summary>
		/// The touch is held still while the throttle toggle is pressed. After 6 s the touch page
		/// is shown. A hundred drag frames at 1/30 s each, about 3.3 s, bring up the radar page.
		/// MissionComplete hides the tutorial and leaves Pages[4] active.
		/// </summary>
		[Fact]
		public void SteeringTutorialTurnsToTheRadarAndEndsWithTheMission()
		{
			Game.Start();
			// A new install steers by joystick; the player picks the paddles.
			Click("SettingsButton");
			Click("PaddelsButton");
			StartMission(4);

			Input.SetTouch(0, new Vector2(100, 100), TouchPhase.Stationary);
			Click("ThrottleToggle");
			EngineLoop.Run(6f);
			Assert.True(Active("SteeringTouchPage"));
			// The player drags the view for three seconds.
			GameObject touchScreen = GameObject.Find("TouchScreen");
			for(int frame = 0; frame < 100; frame++)
			{
				ExecuteEvents.Execute(touchScreen, new PointerEventData(EventSystem.current) { delta = new Vector2(50, 20) }, ExecuteEvents.dragHandler);
				EngineLoop.RunFrame(1f / 30f);
			}
			Assert.True(Active("SteeringRadarPage"));
			SteeringTutorial steering = Object.FindObjectOfType<SteeringTutorial>();

			// The mission's end closes the tutorial, its handler run once: one page on.
			MissionEvents.MissionComplete();
			Assert.False(Active("SteeringTutorial"));
			Assert.True(steering.Pages[4].activeSelf);
		}

		[Fact]
		public void TutorialsAdvanceStepByStep()
		{
			Game.Start();
			// The player owns a flamethrower but no repair: the tutorial lends the repair as well.
			Account.Instance.SpecialPowerAmounts[SpecialType.Flamethrower] = 1;
			Account.Instance.SpecialPowerAmounts[SpecialType.Repair] = 0;
			StartMission(3);

			// The pause menu's help shows itself the first time and the help button pages through it.
			Click("PauseButton");
			Assert.True(Active("HelpSteering"));
			Click("HelpButton");
			Assert.True(Active("HelpFiring"));
			Click("HelpButton");
			Assert.False(Active("HelpFiring"));
			Click("BattleResumeButton");
			Click("PauseButton");
			Assert.False(Active("HelpSteering"));
			Click("HelpButton");
			Assert.True(Active("HelpSteering"));
			Click("HelpCloseButton");
			Assert.False(Active("HelpSteering"));
			Click("BattleResumeButton");

			// Shooting: fire, aim at a ship, sink it, use three powers, repair at half health.
			Assert.True(Active("ShootingFirePage"));
			// Fired, then the ship ahead comes into the sights.
			Click("FireButton");
			EngineLoop.Run(0.5f);
			Transform target = GameObject.FindWithTag("Enemy").transform;
			Assert.True(Active("ShootingSinkPage"));
			target.GetComponent<Health>().Damage(10000);
			Assert.True(Active("ShootingPowersPage"));
			Assert.Equal(1, Account.Instance.SpecialPowerAmounts[SpecialType.Airstrike]);
			// The airstrike count is 1 on the powers page and still 1 after three uses.
			for(int i = 0; i < 3; i++)
			{
				Click("Airstrike");
			}
			Assert.Equal(1, Account.Instance.SpecialPowerAmounts[SpecialType.Airstrike]);
			Assert.True(Active("ShootingRepairPage"));
			Click("Repair");
			Assert.True(Active("ShootingDonePage"));
			// The done page hides itself after a few seconds; 4.5 s of frames is enough.
			EngineLoop.Run(4.5f);
			Assert.False(Active("ShootingDonePage"));
		}
	}
}
