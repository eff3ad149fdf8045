using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Hud;
using WelbeVel.UI;

namespace Example
{
	/// <summary>
	/// The objective area: the objective markers, pickup message, special powers and their shop in
	/// "Essentials", the airstrike's aircraft, and the special mission scene.
	/// </summary>
	public static partial class GameScenes
	{
		static partial void RegisterObjectiveScenes()
		{
			EngineLoop.RegisterScene("SpecialMission1", BuildSpecialMission1);
		}

		static partial void BuildObjectiveContent(string sceneName)
		{
			if(sceneName == "Essentials")
			{
				BuildObjectiveHud();
				BuildAirstrike();
				BuildPickups();
				BuildControlsHelp();
			}
			else if(sceneName == "Mission2")
			{
				BuildSinkTheEnemies();
			}
			else if(sceneName == "Mission3")
			{
				// The last of the tutorial missions teaches shooting.
				BuildShootingTutorial();
			}
			else if(sceneName == "Mission4")
			{
				// Steering is taught in a mission of its own: its tutorial hides the fire control
				// that the shooting tutorial asks for.
				BuildSteeringTutorial();
			}
		}

		/// <summary>
		/// The HUD parts of objectives and specials, on a canvas of their own.
		/// </summary>
		static void BuildObjectiveHud()
		{
			GameObject canvas = Root("ObjectiveHud");
			canvas.AddComponent<Canvas>();
			canvas.AddComponent<CanvasScaler>();
			// The tutorials turn HUD parts off and on by their paths under it.
			canvas.AddComponent<GUIInputController>();
			Child(canvas.transform, "MissionObjectives");
			Status status = Child(canvas.transform, "Status").AddComponent<Status>();
			status.HealthBar = Child(status.transform, "HealthBar").AddComponent<Image>();
			status.SpeedText = Label(status.transform, "SpeedText");
			GameObject controls = Child(canvas.transform, "NewControls");
			// The battle HUD's radar, fire and zoom controls lie at the paths the tutorials name.
			Transform battleHud = roots.Find(r => r.name == "BattleHud").transform;
			battleHud.Find("Radar").SetParent(canvas.transform, false);
			battleHud.Find("FireButton").SetParent(Child(controls.transform, "Fire").transform, false);
			battleHud.Find("ZoomButton").SetParent(Child(controls.transform, "Zoom").transform, false);
			Child(canvas.transform, "ObjectiveMarkers").AddComponent<HudObjective>();

			PickupMessage pickupMessage = Child(canvas.transform, "PickupMessage").AddComponent<PickupMessage>();
			pickupMessage.Message = Label(pickupMessage.transform, "PickupMessageText");

			GameObject powers = Child(controls.transform, "Power-Ups");
			SpecialPowers specialPowers = powers.AddComponent<SpecialPowers>();
			// The flamethrower last: its infinity check reads the current tank.
			foreach(SpecialType type in new[] { SpecialType.Airstrike, SpecialType.Repair, SpecialType.Flamethrower })
			{
				SpecialPowers.Power power = new SpecialPowers.Power();
				power.Type = type;
				power.Button = UIButtonObject(powers.transform, type.ToString());
				power.Label = Label(power.Button.transform, type + "Count");
				power.Infinity = Child(power.Button.transform, type + "Infinity");
				power.Infinity.SetActive(false);
				specialPowers.Specials.Add(power);
			}

			GameObject bossBar = Child(canvas.transform, "BossBar");
			BossSliderUI bossSlider = bossBar.AddComponent<BossSliderUI>();
			bossSlider.HideObject = Child(bossBar.transform, "BossPanel");
			bossSlider.BossSlider = Child(bossSlider.HideObject.transform, "BossHealth").AddComponent<Image>();
			bossSlider.BossName = Label(bossSlider.HideObject.transform, "BossName");

			ConvoyUI convoy = canvas.AddComponent<ConvoyUI>();
			convoy.ConvoySliderObj = Child(canvas.transform, "ConvoyBar");
			convoy.ConvoySlider = Child(convoy.ConvoySliderObj.transform, "ConvoyHealth").AddComponent<Image>();

			// The shop of powers, shown before the battle as on the pause and briefing screens.
			GameObject shop = Child(canvas.transform, "PowerUpShop");
			foreach(SpecialType type in new[] { SpecialType.Airstrike, SpecialType.Repair, SpecialType.Flamethrower })
			{
				GameObject buy = UIButtonObject(shop.transform, "Buy" + type + "Button").gameObject;
				PurchaseSpecialPower purchase = buy.AddComponent<PurchaseSpecialPower>();
				purchase.SpecialType = type;
				purchase.Price = 500;
				purchase.PriceText = Label(buy.transform, "Buy" + type + "Price");
				SpecialPowerNotification notification = buy.AddComponent<SpecialPowerNotification>();
				notification.SpecialType = type;
				notification.NotificationText = Label(buy.transform, "Buy" + type + "Count");
			}
		}

		/// <summary>
		/// The airstrike: an aircraft that flies to its target, fires a homing missile of Database at
		/// it within range, then pulls up and flies on.
		/// </summary>
		static void BuildAirstrike()
		{
			GameObject aircraft = new GameObject("Aircraft");
			EngineLoop.AsPrefab(aircraft);
			BehaviorTree tree = aircraft.AddComponent<BehaviorTree>();
			tree.SetVariable("Target", new SharedTransform());
			// Each frame: turn and throttle toward the target; within range fire; once firing, pull up
			// and level the wings.
			tree.Tasks.Add(new TurnToTarget { Target = new SharedTransform { Name = "Target", IsShared = true } });
			tree.Tasks.Add(new Throttle { Target = new SharedTransform { Name = "Target", IsShared = true }, DistanceToDeAccelerate = 50 });
			tree.Tasks.Add(new WithinRange { Target = new SharedTransform { Name = "Target", IsShared = true }, Distance = 100 });
			tree.Tasks.Add(new AirCraftFire { Target = new SharedTransform { Name = "Target", IsShared = true } });
			tree.Tasks.Add(new IsFiring());
			tree.Tasks.Add(new TurnUp());
			tree.Tasks.Add(new ReleaseTurn());
			// It banks fast enough to turn onto a target off to its side.
			aircraft.AddComponent<AirCraftController>().BankingSpeed = 400;
			aircraft.AddComponent<HomingMissileDrop>();

			Root("Airstrike").AddComponent<AirstrikeSpawner>().AircraftPrefab = aircraft;
		}

		/// <summary>
		/// A help overlay of the battle's pause menu, shown the first time, and its help button.
		/// </summary>
		static void BuildControlsHelp()
		{
			GameObject battleCanvas = roots.Find(r => r.name == "BattleCanvas");
			if(battleCanvas == null)
			{
				return;
			}
			Transform pause = battleCanvas.transform.Find("Pause");
			TutorialUI help = pause.gameObject.AddComponent<TutorialUI>();
			help.Menus = new[] { Child(pause, "HelpSteering"), Child(pause, "HelpFiring") };
			help.CancelButtons = new[] { UIButtonObject(pause, "HelpCloseButton") };
			UIButtonObject(pause, "HelpButton").gameObject.AddComponent<ShowTutorialButton>();
		}

		/// <summary>
		/// The steering tutorial: drive, steer, then find the target on the radar.
		/// </summary>
		static void BuildSteeringTutorial()
		{
			GameObject root = Root("SteeringTutorial");
			root.AddComponent<Canvas>();
			SteeringTutorial tutorial = root.AddComponent<SteeringTutorial>();
			tutorial.Pages = new[] { Child(root.transform, "SteeringDrivePage"), Child(root.transform, "SteeringTouchPage"), Child(root.transform, "SteeringTiltPage"), Child(root.transform, "SteeringRadarPage"), Child(root.transform, "SteeringDonePage") };
			tutorial.SkipTo(0);
			tutorial.Target = Child(root.transform, "SteeringTarget");
			tutorial.Target.transform.position = new Vector3(-150, 0, 50);

			// The mission is won at the target that the tutorial's last page shows on the radar.
			MissionObjective reach = new MissionObjective();
			reach.ObjectiveDescription = "Reach the target";
			reach.ObjectiveConditionData = new List<ObjectiveConditionData> { new ObjectiveConditionData { ConditionType = ConditionType.ReachDestination, Destination = tutorial.Target.transform } };
			SetField(roots.Find(r => r.name == "Mission").GetComponent<Mission>(), "Objectives", new List<MissionObjective> { reach });
		}

		/// <summary>
		/// The shooting tutorial: fire, aim, sink a ship, use three powers, repair.
		/// </summary>
		static void BuildShootingTutorial()
		{
			GameObject root = Root("ShootingTutorial");
			root.AddComponent<Canvas>();
			ShootingTutorial tutorial = root.AddComponent<ShootingTutorial>();
			List<GameObject> pages = new List<GameObject>();
			foreach(string page in new[] { "Fire", "Aim", "Sink", "Powers", "Repair", "Done" })
			{
				pages.Add(Child(root.transform, "Shooting" + page + "Page"));
			}
			tutorial.Pages = pages.ToArray();
			tutorial.SkipTo(0);
			BuildEnemy("TutorialTarget", new Vector3(0, 0, 80));

			// The tutorial completes the mission itself: its objective has no condition to meet.
			MissionObjective training = new MissionObjective();
			training.ObjectiveDescription = "Complete the training";
			training.ObjectiveConditionData = new List<ObjectiveConditionData>();
			SetField(roots.Find(r => r.name == "Mission").GetComponent<Mission>(), "Objectives", new List<MissionObjective> { training });
		}

		/// <summary>
		/// What a sunk enemy drops: cash, gold, an airstrike or a speed boost, one at random.
		/// </summary>
		static void BuildPickups()
		{
			// Only the player collects them: the project's pickup layer meets no other ship or shell.
			int layer = LayerMask.NameToLayer("Pickups");
			foreach(string other in new[] { "Enemy", "EnemyFire", "PlayerFire" })
			{
				Physics.IgnoreLayerCollision(layer, LayerMask.NameToLayer(other));
			}
			List<Pickup> pickups = new List<Pickup>();
			foreach(PickupType type in new[] { PickupType.Cash, PickupType.Gold, PickupType.Airstrike, PickupType.Speed })
			{
				GameObject go = new GameObject(type + "Pickup");
				EngineLoop.AsPrefab(go);
				go.layer = layer;
				SphereCollider trigger = go.AddComponent<SphereCollider>();
				trigger.isTrigger = true;
				trigger.radius = 5;
				Child(go.transform, type + "PickupModel");
				Pickup pickup = go.AddComponent<Pickup>();
				pickup.Type = type;
				// The speed boost adds half the ship's speed.
				pickup.Value = 0.5f;
				pickups.Add(pickup);
			}
			Root("PickupSpawner").AddComponent<PickupSpawner>().Pickups = pickups.ToArray();
		}

		/// <summary>
		/// A campaign mission won by sinking the enemy ships that the battle content put in it.
		/// </summary>
		static void BuildSinkTheEnemies()
		{
			GameObject root = roots.Find(r => r.name == "Mission");
			MissionDestructibles enemies = Child(root.transform, "MissionTargets").AddComponent<MissionDestructibles>();
			enemies.DestructibleItems = roots.FindAll(r => r.GetComponent<Enemy>() != null).ConvertAll(r => r.transform).ToArray();
			enemies.Description = "Sink the enemy ships";

			MissionObjective sink = new MissionObjective();
			sink.ObjectiveDescription = "Sink the enemy ships";
			sink.ObjectiveConditionData = new List<ObjectiveConditionData> { new ObjectiveConditionData { ConditionType = ConditionType.DestroyTargets, Destructibles = new[] { enemies }, RequiredTargets = (uint)enemies.DestructibleItems.Length } };
			SetField(root.GetComponent<Mission>(), "Objectives", new List<MissionObjective> { sink });
		}

		static void BuildSpecialMission1()
		{
			GameObject root = Root("SpecialMission1");

			// The target is an enemy frigate, shown as the boss.
			BuildEnemy("SpecialTarget", new Vector3(0, 0, 25));
			GameObject target = roots.Find(r => r.name == "SpecialTarget");
			target.GetComponent<Enemy>().IsBoss = true;
			MissionDestructibles targets = Child(root.transform, "SpecialTargets").AddComponent<MissionDestructibles>();
			targets.DestructibleItems = new[] { target.transform };
			targets.Description = "Sink the supply ship";

			GameObject destination = Child(root.transform, "SpecialDestination");
			destination.transform.position = new Vector3(0, 0, 300);
			ObjectiveIcon marker = destination.AddComponent<ObjectiveIcon>();
			marker.UIIcon = Child(destination.transform, "HarbourMarker").GetComponent<RectTransform>();
			marker.Arrow = Child(marker.UIIcon, "HarbourMarkerArrow").GetComponent<RectTransform>();
			marker.DistanceText = Label(marker.UIIcon, "HarbourMarkerDistance");

			SpecialMissionDataObject data = ScriptableObject.CreateInstance<SpecialMissionDataObject>();
			data.SubTitle = "Supply Raid";
			data.Description = "Sink the supply ship and reach the harbour.";
			data.EasyMoneyReward = 1000;
			data.EasyGoldReward = 5;

			MissionObjective sink = new MissionObjective();
			sink.ObjectiveDescription = "Sink the supply ship";
			sink.ObjectiveConditionData = new List<ObjectiveConditionData> { new ObjectiveConditionData { ConditionType = ConditionType.DestroyTargets, Destructibles = new[] { targets }, RequiredTargets = 1 } };
			MissionObjective reach = new MissionObjective();
			reach.ObjectiveDescription = "Reach the harbour";
			reach.ObjectiveConditionData = new List<ObjectiveConditionData> { new ObjectiveConditionData { ConditionType = ConditionType.ReachDestination, Destination = destination.transform } };

			SpecialMission mission = root.AddComponent<SpecialMission>();
			SetField(mission, "Data", data);
			SetField(mission, "Objectives", new List<MissionObjective> { sink, reach });

			BuildBattleContent("SpecialMission1");
			BuildResultContent("SpecialMission1");
			WakeAll();
		}
	}
}
