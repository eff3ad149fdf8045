/*
 * Builds the result side of the game in code. It registers the endless scene and its two wave
 * animation scenes, fills the Essentials, VictoryAnimation and DefeatAnimation scenes through
 * BuildResultContent, and adds the endless button and the daily missions menu to the main menu.
 * Each builder creates objects by name, adds the game's components and sets their fields directly,
 * as an inspector would. Finish animations go through Clip, whose AnimationClipEvent calls the
 * given finish method a fixed time after the clip object is enabled. Finish screens come from
 * FinishScreen and its Bar labels, which the mission and endless screens share, and most screens,
 * clips and menus are deactivated as they are built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WelbeVel.UI;

namespace Example
{
	/// <summary>
	/// The result area: the battle's stats and end buttons in "Essentials", the finish screens in
	/// "VictoryAnimation" and "DefeatAnimation", endless mode ("Endless" with its clear and fail
	/// animation scenes), and the endless and daily mission menus in "GUI".
	/// </summary>
	public static partial class GameScenes
	{
		static partial void RegisterResultScenes()
		{
			// Each scene name is paired with the builder that fills it.
			EngineLoop.RegisterScene("Endless", BuildEndless);
			// Both wave animation scenes share one builder; only the clip name and the clear flag
			// differ.
			EngineLoop.RegisterScene("EndlessClearAnimation", () => BuildWaveAnimation("WaveClearClip", true));
			EngineLoop.RegisterScene("EndlessFailAnimation", () => BuildWaveAnimation("WaveFailClip", false));
		}

		static partial void BuildResultContent(string sceneName)
		{
			// Any other scene name matches no case and adds nothing here.
			switch(sceneName)
			{
				case "Essentials":
					BuildResultHud();
					break;
				case "VictoryAnimation":
					BuildVictory();
					break;
				case "DefeatAnimation":
					BuildDefeat();
					break;
			}
		}

		/// <summary>
		/// On the main menu: endless mode and the daily missions.
		/// </summary>
		static partial void AddResultMenus(GameObject canvas, List<MenuInfo> menus)
		{
			// Relies on the list already holding a menu with the id MainMenu, so the main menu
			// must be added before this runs.
			MenuInfo mainMenu = menus.Find(m => m.Id == "MainMenu");
			// The endless entry carries a PlayEndless component rather than a MenuButton, so it
			// opens no menu of its own here.
			UIButtonObject(mainMenu.MenuRect, "EndlessButton").gameObject.AddComponent<PlayEndless>();
			// Opens the menu built below by its id, so the string must match the id given to Menu.
			Button(mainMenu, "DailyMissionsButton", MenuButton.ButtonType.OpenMenu, "DailyMissions");

			MenuInfo daily = Menu(canvas, "DailyMissions", 1);
			Button(daily, "DailyMissionsBackButton", MenuButton.ButtonType.CloseCurrentMenu, null);
			// The menu gets its own VideoAdHandler, which the reroll buttons below reach through
			// WatchAdForRefresh.
			daily.MenuRect.gameObject.AddComponent<VideoAdHandler>();
			DailyMissionsHandler handler = daily.MenuRect.gameObject.AddComponent<DailyMissionsHandler>();
			// The mission assets of the missions that can be daily missions.
			handler.missions = new[] { missionData[0], missionData[1] };
			// Timers and reroll counters are arrays, but each holds a single label here.
			handler.timers = new[] { Label(daily.MenuRect, "DailyTimer") };
			handler.refreshText = Child(daily.MenuRect, "DailyRefreshText");
			handler.missionsCompletedText = Child(daily.MenuRect, "DailyCompletedText");
			handler.rerollCounters = new[] { Label(daily.MenuRect, "DailyRerolls") };
			handler.DescriptionComponentsMission1 = DailyDescription(daily.MenuRect, "DailyMission1");
			handler.DescriptionComponentsMission2 = DailyDescription(daily.MenuRect, "DailyMission2");
			handler.mission1Deactive = Child(daily.MenuRect, "DailyMission1Done");
			handler.mission2Deactive = Child(daily.MenuRect, "DailyMission2Done");
			// The two done markers and the completed text all start hidden.
			handler.mission1Deactive.SetActive(false);
			handler.mission2Deactive.SetActive(false);
			handler.missionsCompletedText.SetActive(false);
			UIButtonObject(daily.MenuRect, "DailyMission1Button").onClick.AddListener(handler.StartMission1);
			UIButtonObject(daily.MenuRect, "DailyMission2Button").onClick.AddListener(handler.StartMission2);
			UIButton reroll1 = UIButtonObject(daily.MenuRect, "DailyReroll1Button");
			UIButton reroll2 = UIButtonObject(daily.MenuRect, "DailyReroll2Button");
			// The slot number passed is 1-based, while rerollObj below lists the same two buttons
			// at indexes 0 and 1.
			reroll1.onClick.AddListener(() => handler.WatchAdForRefresh(1));
			reroll2.onClick.AddListener(() => handler.WatchAdForRefresh(2));
			handler.rerollObj = new[] { reroll1.gameObject, reroll2.gameObject };
			menus.Add(daily);
		}

		/// <summary>
		/// Finds five labels named from one prefix. For example, DailyMission1 gives
		/// DailyMission1Name, DailyMission1Description, DailyMission1Overview, DailyMission1Gold
		/// and DailyMission1Money.
		/// </summary>
		static DailyMissionsHandler.Descriptions DailyDescription(Transform parent, string name)
		{
			DailyMissionsHandler.Descriptions description = new DailyMissionsHandler.Descriptions();
			description.missionName = Label(parent, name + "Name");
			description.missionDescription = Label(parent, name + "Description");
			description.missionOverview = Label(parent, name + "Overview");
			description.gold = Label(parent, name + "Gold");
			description.Money = Label(parent, name + "Money");
			return description;
		}


		/// <summary>
		/// The battle's stats, the rewarded video handler, and the buttons shown at the end of a
		/// mission (next, restart, menu) or during it (abort, skip).
		/// </summary>
		static void BuildResultHud()
		{
			// Every control of the battle's results and end buttons hangs under this one root.
			GameObject hud = Root("ResultHud");
			hud.AddComponent<GameStats>();
			hud.AddComponent<VideoAdHandler>();

			// The component is added and its handler is bound in one step, so the abort and skip
			// buttons each need no field of their own.
			UIButtonObject(hud.transform, "AbortMissionButton").onClick.AddListener(hud.AddComponent<AbortMission>().OnAbortButton);
			UIButtonObject(hud.transform, "SkipMissionButton").onClick.AddListener(hud.AddComponent<MissionSkipper>().SkipMission);

			MissionEndScreenHandler endScreens = hud.AddComponent<MissionEndScreenHandler>();
			endScreens.WinScreen = Child(hud.transform, "WinButtons");
			// The next and restart buttons are kept so they can be handed to DailyMissionsCheck
			// below. The menu button is not among them.
			GameObject next = PlayButton(endScreens.WinScreen.transform, "NextMissionButton", GamePlayButtonUI.ButtonType.NextMission);
			GameObject restart = PlayButton(endScreens.WinScreen.transform, "RestartMissionButton", GamePlayButtonUI.ButtonType.RestartMission);
			PlayButton(endScreens.WinScreen.transform, "WinMenuButton", GamePlayButtonUI.ButtonType.LoadMenu);
			endScreens.WinScreen.AddComponent<DailyMissionsCheck>().buttons = new[] { next, restart };
			// Both end screens start hidden.
			endScreens.WinScreen.SetActive(false);

			endScreens.FailScreen = Child(hud.transform, "FailButtons");
			PlayButton(endScreens.FailScreen.transform, "RetryMissionButton", GamePlayButtonUI.ButtonType.RestartMission);
			PlayButton(endScreens.FailScreen.transform, "FailMenuButton", GamePlayButtonUI.ButtonType.LoadMenu);
			endScreens.FailScreen.SetActive(false);
		}

		/// <summary>
		/// Returns the object rather than the component, so callers can pass it on as a plain
		/// GameObject, as the win screen does with DailyMissionsCheck.
		/// </summary>
		static GameObject PlayButton(Transform parent, string name, GamePlayButtonUI.ButtonType type)
		{
			GameObject button = UIButtonObject(parent, name).gameObject;
			button.AddComponent<GamePlayButtonUI>().Type = type;
			return button;
		}

		/// <summary>
		/// The victory animation, then the finish screen that credits the reward.
		/// </summary>
		static void BuildVictory()
		{
			GameObject root = Root("Victory");
			MissionFinishEvents events = root.AddComponent<MissionFinishEvents>();
			// The clip starts hidden, and its end calls MissionCompleteAnimationFinished on the
			// same events component.
			GameObject clip = Clip(root.transform, "VictoryClip", events.MissionCompleteAnimationFinished);
			events.enableOnMissionComplete = new[] { clip };
			// One clip serves both the normal and the special completion.
			events.enableOnSpecialMissioncomplete = new[] { clip };
			// The finish screen is the object shown once the clip's callback has run.
			events.enableAfterMissionCompleteAnimation = new[] { FinishScreen<MissionFinishUI>(root.transform, "MissionComplete", MissionFinishUI.eFailType.Complete).gameObject };
		}

		static void BuildDefeat()
		{
			GameObject root = Root("Defeat");
			MissionFinishEvents events = root.AddComponent<MissionFinishEvents>();
			// Mirrors BuildVictory with the fail callback and the fail lists. There is no
			// special-fail case.
			GameObject clip = Clip(root.transform, "DefeatClip", events.MissionFailAnimationFinished);
			events.enableOnMissionFail = new[] { clip };
			events.enableAfterMissionFailAnimation = new[] { FinishScreen<MissionFinishUI>(root.transform, "MissionFailed", MissionFinishUI.eFailType.Failed).gameObject };
		}

		/// <summary>
		/// An animation that calls back at its end, as its clip's animation event would.
		/// </summary>
		static GameObject Clip(Transform parent, string name, UnityAction onEnd)
		{
			// Kept inactive so the timer in AnimationClipEvent does not start at build time. It
			// starts only when something enables the clip, and it starts again on every later
			// enable.
			GameObject clip = Child(parent, name);
			clip.SetActive(false);
			clip.AddComponent<AnimationClipEvent>().OnEnd.AddListener(onEnd);
			return clip;
		}

		/// <summary>
		/// A finish screen, hidden, with a label for each bar and the video button whose label the
		/// screen relabels.
		/// </summary>
		static T FinishScreen<T>(Transform parent, string name, MissionFinishUI.eFailType failType) where T : MissionFinishUI
		{
			// Hidden like the clip, and the endless builder turns it back on because there the
			// menu rect around it does the hiding.
			GameObject screen = Child(parent, name);
			screen.SetActive(false);
			T ui = screen.AddComponent<T>();
			ui.FailType = failType;
			// Four entries, one for each name below; the loop runs over the names array, so the
			// two lengths must stay equal.
			ui.Difficultys = new MissionFinishUI.DifficultyInfo[4];
			string[] difficulties = { "Easy", "Normal", "Hard", "Veteran" };
			for(int i = 0; i < difficulties.Length; i++)
			{
				ui.Difficultys[i] = new MissionFinishUI.DifficultyInfo();
				ui.Difficultys[i].Difficulty = difficulties[i];
				ui.Difficultys[i].LocalisedID = "";
				// Every difficulty gets white as its colour here.
				ui.Difficultys[i].Color = Color.white;
			}
			ui.DifficultyText = Label(screen.transform, name + "Difficulty");
			ui.CurrentEpisodeText = Label(screen.transform, name + "Episode");
			ui.CurrentMissionText = Label(screen.transform, name + "Mission");
			// Each bar is a pair of cash and gold labels named from the screen name. For example,
			// MissionComplete with Reward gives MissionCompleteRewardCash and
			// MissionCompleteRewardGold.
			ui.MissionRewardBar = Bar(screen.transform, name + "Reward");
			ui.GoldenShipBonus = Bar(screen.transform, name + "Bonus");
			ui.UnitsDestroyedBar = Bar(screen.transform, name + "Units");
			ui.ItemDropsBar = Bar(screen.transform, name + "Drops");
			ui.RepairBar = Bar(screen.transform, name + "Repair");
			ui.TotalBar = Bar(screen.transform, name + "Total");
			ui.CurrentCurrency = Bar(screen.transform, name + "Wallet");
			ui.RewardVideo = UIButtonObject(screen.transform, name + "VideoButton");
			// Only a completion screen of the plain MissionFinishUI type gets the doubled-reward
			// caption. Endless screens, built as EndlessFinishUI, keep their video button label as
			// it is.
			if(failType == MissionFinishUI.eFailType.Complete && typeof(T) == typeof(MissionFinishUI))
			{
				Label(ui.RewardVideo.transform, "Text").text = "2X REWARD";
			}
			return ui;
		}

		/// <summary>
		/// Both labels sit directly under the given parent, named from the prefix with Cash or Gold
		/// added.
		/// </summary>
		static MissionFinishUI.StatsBar Bar(Transform parent, string name)
		{
			MissionFinishUI.StatsBar bar = new MissionFinishUI.StatsBar();
			bar.CashText = Label(parent, name + "Cash");
			bar.GoldText = Label(parent, name + "Gold");
			// The bar's objects are the labels' own transforms, so whatever is done to CashObject
			// or GoldObject acts on the text itself.
			bar.CashObject = bar.CashText.transform;
			bar.GoldObject = bar.GoldText.transform;
			return bar;
		}

		/// <summary>
		/// Endless mode: the wave manager with its spawn points and enemy, the player's start, and
		/// its menus (wave complete, end of the run, emergency repair).
		/// </summary>
		static void BuildEndless()
		{
			GameObject root = Root("Endless");
			// The spawner sits on the scene root beside the endless objects.
			root.AddComponent<PlayerSpawner>();

			// The enemy and its explosion are kept as prefabs through EngineLoop.AsPrefab, so the
			// manager and the health component get templates rather than live objects.
			GameObject enemy = new GameObject("EndlessEnemy");
			EngineLoop.AsPrefab(enemy);
			enemy.tag = "Enemy";
			enemy.layer = LayerMask.NameToLayer("Enemy");
			enemy.AddComponent<Rigidbody>().useGravity = false;
			// The box is longest along z: 8 wide, 6 high and 30 long.
			enemy.AddComponent<BoxCollider>().size = new Vector3(8, 6, 30);
			GameObject explosion = new GameObject("EndlessEnemyExplosion");
			EngineLoop.AsPrefab(explosion);
			explosion.AddComponent<ParticleSystem>();
			EnemyHealth health = enemy.AddComponent<EnemyHealth>();
			health.StartHealth = 100;
			health.ExplosionParticlePrefab = explosion;
			// A new material using the built-in Standard shader, which Shader.Find must be able to
			// find at run time.
			health.DestroyMaterial = new Material(Shader.Find("Standard"));
			enemy.AddComponent<Enemy>().Speed = 10;
			enemy.AddComponent<EndlessAI>();

			GameObject spawns = Child(root.transform, "EnemySpawns");
			for(int i = 0; i < 4; i++)
			{
				GameObject spawn = Child(spawns.transform, "EnemySpawn" + i);
				spawn.AddComponent<SphereCollider>();
				// Rotating (0, 0, 200) by 90 degrees per step around y places the four spawns on a
				// circle of radius 200. For i equal to 0, 1, 2 and 3 they land at (0,0,200),
				// (200,0,0), (0,0,-200) and (-200,0,0).
				spawn.transform.position = Quaternion.Euler(0, 90 * i, 0) * new Vector3(0, 0, 200);
			}

			EndlessManager manager = Child(root.transform, "EndlessManager").AddComponent<EndlessManager>();
			manager.SpawnsParent = spawns.transform;
			manager.EnemyPrefab = enemy;
			manager.StartWeight = 2;
			manager.WeightIncreasePerLevel = 1;
			manager.StatsIncreasePerLevel = 10;
			manager.BossSpawnInterval = 3;
			// Three enemy entries with start levels 1, 3 and 100 and weights 1, 2 and 3, built by
			// EndlessEnemy below.
			manager.Enemies = new[] { EndlessEnemy(1, 1), EndlessEnemy(3, 2), EndlessEnemy(100, 3) };

			// Reuses a MenuManager already loaded, so the endless menus join the existing ones.
			MenuManager menuManager = Object.FindObjectOfType<MenuManager>();
			GameObject canvas = Child(root.transform, "EndlessCanvas");
			// Without one, a manager with no startup menu and an empty list is made on the endless
			// canvas.
			if(menuManager == null)
			{
				menuManager = canvas.AddComponent<MenuManager>();
				menuManager.StartupMenu = "";
				menuManager.Menus = new MenuInfo[0];
			}
			// Copies the current menus so the three added below extend them rather than replace
			// them.
			List<MenuInfo> menus = new List<MenuInfo>(menuManager.Menus);

			MenuInfo waveComplete = Menu(canvas, "WaveComplete", 0);
			EndlessFinishUI clear = FinishScreen<EndlessFinishUI>(waveComplete.MenuRect, "WaveCleared", MissionFinishUI.eFailType.Complete);
			clear.SpecialWeaponShopCurrency = Bar(clear.transform, "WaveClearedShop");
			clear.RepairVideo = UIButtonObject(clear.transform, "RepairVideoButton");
			clear.RepairPulse = Child(clear.transform, "RepairPulse");
			// FinishScreen hid the screen, so it is shown again; the wave-complete menu rect now
			// decides whether it is seen.
			clear.gameObject.SetActive(true);
			PlayButton(waveComplete.MenuRect, "NextWaveButton", GamePlayButtonUI.ButtonType.NextWave);
			PlayButton(waveComplete.MenuRect, "QuitEndlessButton", GamePlayButtonUI.ButtonType.QuitEndless);
			menus.Add(waveComplete);

			MenuInfo endOfEndless = Menu(canvas, "EndofEndless", 0);
			EndlessFinishUI results = FinishScreen<EndlessFinishUI>(endOfEndless.MenuRect, "EndlessResults", MissionFinishUI.eFailType.Failed);
			results.SpecialWeaponShopCurrency = Bar(results.transform, "EndlessResultsShop");
			results.gameObject.SetActive(true);
			PlayButton(endOfEndless.MenuRect, "ReplayEndlessButton", GamePlayButtonUI.ButtonType.ReplayEndless);
			PlayButton(endOfEndless.MenuRect, "EndlessMenuButton", GamePlayButtonUI.ButtonType.LoadMenu);
			menus.Add(endOfEndless);

			MenuInfo repair = Menu(canvas, "EmergencyRepair", 0);
			EmergencyRepair emergencyRepair = repair.MenuRect.gameObject.AddComponent<EmergencyRepair>();
			UIButtonObject(repair.MenuRect, "RepairWatchAdButton").onClick.AddListener(emergencyRepair.WatchAd);
			UIButtonObject(repair.MenuRect, "RepairCloseButton").onClick.AddListener(emergencyRepair.Close);
			menus.Add(repair);

			// All three menus start closed once they are built.
			foreach(MenuInfo menu in new[] { waveComplete, endOfEndless, repair })
			{
				menu.MenuRect.gameObject.SetActive(false);
			}
			// Written back as a new array that holds the old menus followed by the three new ones.
			menuManager.Menus = menus.ToArray();
			WakeAll();
		}

		/// <summary>
		/// Only the start level and the weight are set on each entry.
		/// </summary>
		static EndlessManager.EndlessEnemy EndlessEnemy(int startLevel, int weight)
		{
			EndlessManager.EndlessEnemy enemy = new EndlessManager.EndlessEnemy();
			enemy.StartLevel = startLevel;
			enemy.Weight = weight;
			return enemy;
		}

		/// <summary>
		/// The animation played when a wave is cleared or failed; at its end endless mode opens the
		/// wave's menu.
		/// </summary>
		static void BuildWaveAnimation(string name, bool clear)
		{
			// The root is named from the clip, for example WaveClearClip becomes
			// WaveClearClipPlayer.
			GameObject root = Root(name + "Player");
			WaveFinishEvents events = root.AddComponent<WaveFinishEvents>();
			// The cast gives the conditional a delegate type, because two method groups have none
			// of their own. The clip then calls the clear or the fail callback.
			GameObject clip = Clip(root.transform, name, clear ? (UnityAction)events.WaveClearAnimationFinished : events.WaveFailAnimationFinished);
			// Only the list that matches the flag gets the clip; the other list is left unset.
			if(clear)
			{
				events.enableOnWaveClear = new[] { clip };
			}
			else
			{
				events.enableOnWaveFail = new[] { clip };
			}
			WakeAll();
		}
	}

	/// <summary>
	/// Stands in for an animation clip that ends in an animation event: once enabled, it calls
	/// OnEnd after Length seconds.
	/// </summary>
	public class AnimationClipEvent : MonoBehaviour
	{
		/// <summary>
		/// Nothing in this file changes the default, so every clip calls back one second after it
		/// is enabled.
		/// </summary>
		public float Length = 1f;
		public UnityEvent OnEnd = new UnityEvent();

		void OnEnable()
		{
			// Runs on each enable, so re-enabling the clip replays it. Deactivating the object
			// stops the coroutine, so a clip hidden before the delay ends never calls OnEnd.
			StartCoroutine(Play());
		}

		IEnumerator Play()
		{
			yield return new WaitForSeconds(Length);
			// Calls the listener that Clip added, along with any others.
			OnEnd.Invoke();
		}
	}
}
