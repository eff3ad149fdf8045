/*
 * Drives the game through its menus, loading screen, briefing, dialogue and mission select by
 * clicking objects by name and advancing the engine loop, then asserting on which objects are
 * active, on menu names and on the time scale. Every test begins with the local Start, which
 * restarts the game through Game.Start and closes the daily reward popup if it opened. Click,
 * Active and Shown are the probes the tests share. MenuHandlers and AddSlide attach extra
 * listeners and effects to menus at run time, so the tests can check the order of menu states and
 * how waited effects delay later menu changes.
 */
using System.Collections.Generic;
using Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using WelbeVel.LoadingScreen;
using WelbeVel.UI;
using Xunit;

namespace Tests
{
	public class MissionTests
	{
		static void Click(string name)
		{
			// Asserting on Program.Click's result stops the test at the click, with the object's
			// name, when the button cannot be clicked, instead of failing at a later and less
			// clear assertion.
			Assert.True(Program.Click(name), "no active " + name);
		}

		/// <summary>
		/// The start, past the daily reward popup that the first start of a run opens after a second.
		/// </summary>
		static void Start()
		{
			Game.Start();
			// Game.Start has already run one second; this further second lets the popup that opens
			// a second after start appear before the check below.
			EngineLoop.Run(1f);
			if(Active("DailyRewardsBackButton"))
			{
				Click("DailyRewardsBackButton");
			}
		}

		static bool Active(string name)
		{
			// GameObject.Find returns only active objects, so an object that is disabled, or whose
			// parent is disabled, counts as absent here.
			return GameObject.Find(name) != null;
		}

		/// <summary>
		/// From the start, picks mission 1 and presses start; the scenes load behind the loading screen.
		/// </summary>
		static void LoadMission1()
		{
			Click("PlayButton");
			Click("StartMissionButton");
			// One second of engine time is what the tests allow the scenes to load behind the
			// loading screen.
			EngineLoop.Run(1f);
		}

		[Fact]
		public void MenusOpenByIdGoBackCloseOnEscapeAndAskByMessageBox()
		{
			Start();
			MenuManager menus = MenuManager.Instance;

			Click("PlayButton");
			menus.OpenMenu("Settings");
			Assert.Equal("Settings", menus.CurrentMenuName);
			Click("SettingsBackButton");
			// Settings was opened over Missions, so going back returns to Missions rather than
			// MainMenu: the manager keeps the order in which menus were opened.
			Assert.Equal("Missions", menus.CurrentMenuName);
			Click("MissionsBackButton");
			Assert.Equal("MainMenu", menus.CurrentMenuName);

			bool confirmed = false, cancelled = false;
			// The arguments are text, title, type, then the confirm and cancel callbacks; the
			// confirm click must run only the first, and the menu under the box becomes current
			// again.
			menus.MessageBox("Leave?", "Quit", MessageType.Default, () => confirmed = true, () => cancelled = true);
			Assert.Equal("Leave?", GameObject.Find("MessageText").GetComponent<UnityEngine.UI.Text>().text);
			Click("ConfirmButton");
			Assert.True(confirmed);
			Assert.False(cancelled);
			Assert.Equal("MainMenu", menus.CurrentMenuName);

			// The settings panel slides in on open and out on close, then hides.
			Click("SettingsButton");
			Transform settings = menus.GetMenuInfo("Settings").MenuRect;
			Click("SettingsBackButton");
			EngineLoop.Run(1f);
			// After the back click, a second is enough for the slide out; 800 is the x the panel
			// rests at, compared to one decimal place.
			Assert.Equal(800f, settings.localPosition.x, 1);
			Assert.False(settings.gameObject.activeSelf);

			// In battle, Escape closes the pause menu; with no menu open it pauses. The HUD stays.
			LoadMission1();
			Click("StartBattle");
			Click("PauseButton");
			Assert.Equal(0f, Time.timeScale);
			// The pause menu is open when the loop starts, so the first press closes it and
			// resumes at time scale 1, and the second press, with no menu open, opens Pause and
			// sets the scale to 0.
			foreach(string menu in new[] { "", "Pause" })
			{
				// The key is held for one frame and released on the next, so each pass is one
				// distinct press.
				Input.SetKey(KeyCode.Escape, true);
				EngineLoop.RunFrame(0.1f);
				Input.SetKey(KeyCode.Escape, false);
				EngineLoop.RunFrame(0.1f);
				Assert.Equal(menu, MenuManager.Instance.CurrentMenuName);
				Assert.Equal(menu == "" ? 1f : 0f, Time.timeScale);
				Assert.True(Active("PauseButton"));
			}
		}

		[Fact]
		public void ASecondMessageBoxClosesOnceOnOneClick()
		{
			Start();
			MenuManager menus = MenuManager.Instance;
			int first = 0, second = 0, changes = 0;
			menus.MessageBox("Leave?", "Quit", MessageType.Default, () => first++, null);
			Click("ConfirmButton");
			menus.MessageBox("Sell?", "Garage", MessageType.Default, null, () => second++);
			// The listener is added only after the second box is open, so it counts just the
			// change made by the cancel click.
			menus.OnMenuChanged += m => changes++;
			Click("CancelButton");

			// Each count stays at 1: the first box's confirm callback does not run again when the
			// second box closes, and one click makes one menu change.
			Assert.Equal(1, first);
			Assert.Equal(1, second);
			Assert.Equal(1, changes);
			Assert.Equal("MainMenu", menus.CurrentMenuName);
		}

		/// <summary>
		/// A menu's own script, told of each state by the interface of that state.
		/// </summary>
		class MenuHandlers : MonoBehaviour, IMenuOpen, IMenuClose, IMenuDisable
		{
			/// <summary>
			/// A single list shared by both menus' scripts and event listeners, so the order of
			/// every notification across menus can be checked in one place.
			/// </summary>
			public List<string> Heard;
			public void MenuOpen() { Heard.Add(name + " opens"); }
			public void MenuClose() { Heard.Add(name + " closes"); }
			public void MenuDisable() { Heard.Add(name + " is disabled"); }
		}

		static bool Shown(string menu)
		{
			// Unlike Active, this reads the menu's own activeSelf, so it still works when the
			// object cannot be found by name.
			return MenuManager.Instance.GetMenuInfo(menu).MenuRect.gameObject.activeSelf;
		}

		/// <summary>
		/// A second effect of the menu beside what the scene gives it: open, close and disable of 0.5 s,
		/// none waited on.
		/// </summary>
		static MenuEffectLocation AddSlide(string menu)
		{
			// The object is created and kept inactive while its fields are set, so the effect
			// component sees MenuId and its effects already in place when the object is activated.
			GameObject go = new GameObject(menu + "Slide", typeof(RectTransform));
			go.AddComponent<CanvasGroup>();
			go.SetActive(false);
			MenuEffectLocation slide = go.AddComponent<MenuEffectLocation>();
			slide.MenuId = menu;
			slide.OpenEffect = new MenuEffectTransform.TransformEffect(ActiveState.None) { Duration = 0.5f };
			slide.CloseEffect = new MenuEffectTransform.TransformEffect(ActiveState.Disable) { Duration = 0.5f };
			slide.DisableEffect = new MenuEffectTransform.TransformEffect(ActiveState.Disable) { Duration = 0.5f };
			go.SetActive(true);
			return slide;
		}

		[Fact]
		public void MenuScriptsAndEventsHearEachStateOnceWithOrWithoutEffects()
		{
			Start();
			MenuManager menus = MenuManager.Instance;
			List<string> heard = new List<string>();
			foreach(string id in new[] { "Missions", "Settings" })
			{
				MenuInfo menu = menus.GetMenuInfo(id);
				menu.MenuRect.gameObject.AddComponent<MenuHandlers>().Heard = heard;
				// New events replace whatever the scene set, so only these listeners are heard; in
				// each expected pair the script's message comes before the event's.
				menu.MenuOpen = new UnityEvent();
				menu.MenuClosed = new UnityEvent();
				menu.MenuDisable = new UnityEvent();
				menu.MenuOpen.AddListener(() => heard.Add(id + " open event"));
				menu.MenuClosed.AddListener(() => heard.Add(id + " closed event"));
				menu.MenuDisable.AddListener(() => heard.Add(id + " disable event"));
			}
			// Missions has no effect; Settings has its slide and one more.
			AddSlide("Settings");

			Click("PlayButton");
			menus.OpenMenu("Settings", true);
			EngineLoop.Run(1f);
			Click("SettingsBackButton");
			EngineLoop.Run(1f);
			Click("MissionsBackButton");
			// Missions is disabled, not closed, when Settings opens over it, and it opens again on
			// going back. Settings, with two effects, still reports each state once.
			Assert.Equal(new[] {
				"Missions opens", "Missions open event",
				"Missions is disabled", "Missions disable event", "Settings opens", "Settings open event",
				"Settings closes", "Settings closed event", "Missions opens", "Missions open event",
				"Missions closes", "Missions closed event" }, heard);
		}

		[Fact]
		public void AMenuChangeWaitsForTheWaitedEffectsBeforeIt()
		{
			// Both settings effects waited on, the second longer: a box asked for opens when both end.
			Start();
			MenuManager menus = MenuManager.Instance;
			MenuEffectLocation slide = menus.GetMenuInfo("Settings").MenuRect.GetComponent<MenuEffectLocation>();
			MenuEffectLocation second = AddSlide("Settings");
			// Both open effects are waited on and the second runs 1.5 s, so after one second a box
			// asked for stays hidden, and it shows only once the second effect has also ended.
			slide.OpenEffect.WaitToFinish = second.OpenEffect.WaitToFinish = true;
			second.OpenEffect.Duration = 1.5f;
			Click("SettingsButton");
			EngineLoop.Run(1f);
			menus.MessageBox("Leave?", "Quit");
			Assert.False(Shown("MessageBox"));
			EngineLoop.Run(1f);
			Assert.True(Shown("MessageBox"));

			// Only the second waited on: its end, not the first's, lets the main menu back.
			Start();
			menus = MenuManager.Instance;
			second = AddSlide("Settings");
			// The scene's own slide is not waited on here; only the second slide's close delays
			// MainMenu, and after a further second MainMenu is back and Settings is hidden.
			second.OpenEffect.WaitToFinish = second.CloseEffect.WaitToFinish = true;
			Click("SettingsButton");
			EngineLoop.Run(1f);
			Click("SettingsBackButton");
			EngineLoop.Run(1f);
			Assert.True(Shown("MainMenu"));
			Assert.False(Shown("Settings"));

			// A waited slide in and none out: the main menu is back at once.
			Start();
			menus = MenuManager.Instance;
			slide = menus.GetMenuInfo("Settings").MenuRect.GetComponent<MenuEffectLocation>();
			slide.OpenEffect.WaitToFinish = true;
			// With no close effect, nothing is waited on when Settings closes, so MainMenu shows
			// without advancing the loop.
			slide.CloseEffect.enable = false;
			Click("SettingsButton");
			EngineLoop.Run(1f);
			Click("SettingsBackButton");
			Assert.True(Shown("MainMenu"));

			// The box that waited for the settings slide slides in itself, and the next menu waits for it.
			Start();
			menus = MenuManager.Instance;
			menus.GetMenuInfo("Settings").MenuRect.GetComponent<MenuEffectLocation>().OpenEffect.WaitToFinish = true;
			// The box waits for the Settings slide and then runs its own waited 0.5 s slide.
			// Missions, asked for while that slide is still running, stays hidden until a further
			// second has passed.
			AddSlide("MessageBox").OpenEffect.WaitToFinish = true;
			Click("SettingsButton");
			menus.MessageBox("Leave?", "Quit");
			EngineLoop.Run(0.6f);
			Assert.True(Shown("MessageBox"));
			menus.OpenMenu("Missions");
			Assert.False(Shown("Missions"));
			EngineLoop.Run(1f);
			Assert.True(Shown("Missions"));
		}

		[Fact]
		public void ClosingAllMenusKeepsTheStartupMenuUnlessToldToCloseIt()
		{
			Start();
			MenuManager menus = MenuManager.Instance;
			menus.MessageBox("Leave?", "Quit");
			// Without an argument, CloseAllMenus closes the box but keeps MainMenu; passing true
			// closes MainMenu as well.
			menus.CloseAllMenus();
			Assert.True(Shown("MainMenu"));
			Assert.False(Shown("MessageBox"));
			menus.CloseAllMenus(true);
			Assert.False(Shown("MainMenu"));

			// Also when the menu above it had disabled it: the startup menu is back on top.
			menus.OpenMenu("MainMenu");
			Click("PlayButton");
			// PlayButton had disabled MainMenu under Missions; closing all menus must enable it
			// again and make it current.
			menus.CloseAllMenus();
			Assert.True(Shown("MainMenu"));
			Assert.False(Shown("Missions"));
			Assert.Equal("MainMenu", menus.CurrentMenuName);
		}

		[Fact]
		public void PickedMissionLoadsBehindTheLoadingScreenAndStartsTheBattle()
		{
			Start();
			Click("PlayButton");
			Assert.True(Active("Mission1Selected"));
			Assert.True(Active("Mission2Locked"));
			Assert.False(Active("HardButton"));

			// Clicking the locked mission does not change the selection, so mission 1 is still the
			// current one when the normal difficulty is picked.
			Click("Mission2Locked");
			Click("NormalButton");
			Assert.Equal(1, LoadInScenes.Instance.CurrentMission);
			Click("StartMissionButton");
			Assert.True(LoadingScreen.Instance.OverLay.activeSelf);
			Assert.Equal("Briefing of mission 1.", GameObject.Find("BriefingText").GetComponent<UnityEngine.UI.Text>().text);
			Assert.StartsWith("Loading Screen Tips/Tip ", GameObject.Find("LoadingTip").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal("Harbour", GameObject.Find("LoadingImage").GetComponent<UnityEngine.UI.RawImage>().texture.name);
			EngineLoop.Run(1f);

			Assert.Equal("READY", LoadingScreen.Instance.loadingText.text);
			// The battle waits at READY with the time scale at 0 until StartBattle hides the
			// overlay and sets the scale back to 1.
			Assert.Equal(0f, Time.timeScale);
			foreach(string scene in new[] { "Level_Scene", "Essentials", "VictoryAnimation", "DefeatAnimation", "Mission1" })
			{
				Assert.True(SceneManager.GetSceneByName(scene).isLoaded, scene);
			}
			Click("StartBattle");
			Assert.False(LoadingScreen.Instance.OverLay.activeSelf);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void LoadingBarReachesReadyAndTheFakeLoadCallsBack()
		{
			Start();
			LoadingScreen loading = LoadingScreen.Instance;
			loading.Load("GUI");
			EngineLoop.RunFrame(0.1f);
			EngineLoop.RunFrame(0.1f);
			// Two frames of 0.1 s bring the bar to 0.9; it reaches 1 only after a further second,
			// when the overlay is hidden.
			Assert.Equal(0.9f, loading.loadingBar.fillAmount, 3);
			EngineLoop.Run(1f);
			Assert.Equal(1f, loading.loadingBar.fillAmount, 3);
			Assert.False(loading.OverLay.activeSelf);

			// A scene that opens with a fake load unloads itself once the ad closes.
			GameObject loader = new GameObject("Loader");
			loader.SetActive(false);
			// Scenes is set while the object is still inactive, so the component already has it
			// when the object is activated and the load starts.
			loader.AddComponent<LoadSceneAdditive>().Scenes = new[] { "FakeLoading" };
			loader.SetActive(true);
			EngineLoop.Run(0.1f);
			Assert.True(SceneManager.GetSceneByName("FakeLoading").isLoaded);
			Assert.True(loading.OverLay.activeSelf);
			EngineLoop.Run(3f);
			Assert.False(SceneManager.GetSceneByName("FakeLoading").isLoaded);
			Assert.False(loading.OverLay.activeSelf);
			Assert.False(loading.BlackOverLay.activeSelf);

			// Within the ad's cooldown a fake load shows no ad and still calls back when it ends.
			int called = 0;
			// The ad shown by the load above starts the cooldown, so this fake load shows no ad,
			// yet its callback still runs exactly once.
			loading.LoadFake(() => called++);
			EngineLoop.Run(3f);
			Assert.Equal(1, called);
			Assert.False(loading.OverLay.activeSelf);
		}

		[Fact]
		public void BriefingIsFilledAndDialogueLinesAreShownAndAdvanced()
		{
			Start();
			EventManager.SetMission(2);
			// The mission is set and its scenes are started directly, without the menu, and the
			// briefing is filled from mission 2's data before any loading time passes.
			LoadInScenes.Instance.StartScenes();
			Assert.Equal("Mission 2", GameObject.Find("BriefingMissionName").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal("- Destroy the enemy ships" + System.Environment.NewLine + "- Stay alive" + System.Environment.NewLine, GameObject.Find("MissionObjectives").GetComponent<UnityEngine.UI.Text>().text);
			EngineLoop.Run(1f);
			Click("StartBattle");
			// After three seconds of battle, the dialogue has opened and paused the game.
			EngineLoop.Run(3f);

			Assert.Equal(0f, Time.timeScale);
			Assert.Equal("Commander", GameObject.Find("DialogueName").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal("Enemy ships ahead.<color=#0000></color>", GameObject.Find("DialogueLine").GetComponent<UnityEngine.UI.Text>().text);
			// The click moves to the next speaker at once; the next line's text is checked only
			// after another second has run.
			Click("DialogueBox");
			Assert.Equal("Admiral", GameObject.Find("DialogueName").GetComponent<UnityEngine.UI.Text>().text);
			EngineLoop.Run(1f);
			Assert.Equal("Sink them all.<color=#0000></color>", GameObject.Find("DialogueLine").GetComponent<UnityEngine.UI.Text>().text);
			Click("DialogueBox");
			EngineLoop.Run(1f);
			Assert.False(Active("DialoguePanel"));
			Assert.Equal(1f, Time.timeScale);
		}
		[Fact]
		public void LockedMissionsAndDifficultiesAreRefused()
		{
			Start();
			Click("PlayButton");
			Click("Mission2Locked");
			Assert.Equal(1, LoadInScenes.Instance.CurrentMission);

			// The second episode's tab announces its first mission, which is still locked.
			Click("Episode2Tab");
			// The tab selects the episode's first mission, 4, and campaign 2. Mission 4 is still
			// locked, so the hard difficulty is refused, the difficulty stays 0, and start loads
			// nothing.
			Assert.Equal(4, LoadInScenes.Instance.CurrentMission);
			Assert.Equal(2, LoadInScenes.Instance.CurrentCampaign);
			Click("HardButton");
			Assert.Equal(0, LoadInScenes.Instance.Difficulty);
			Click("StartMissionButton");
			EngineLoop.Run(1f);
			Assert.False(LoadingScreen.Instance.OverLay.activeSelf);
			Assert.False(SceneManager.GetSceneByName("Level_Scene").isLoaded);
		}

		[Fact]
		public void MissionSelectOpensOnTheLastUnlockedMission()
		{
			Start();
			// Completing missions 1 to 3 in turn unlocks level 4, and mission select then opens on
			// episode 2 with that mission selected.
			for(int mission = 1; mission <= 3; mission++)
			{
				EventManager.SetMission(mission);
				EventManager.MissionComplete();
			}
			Assert.Equal(4, LevelManager.Instance.UnlockedLevels);
			Click("PlayButton");

			Assert.True(Active("Episode2Page"));
			Assert.True(Active("Mission4Selected"));
			Assert.Equal(4, LoadInScenes.Instance.CurrentMission);
			Assert.Equal(2, LoadInScenes.Instance.CurrentCampaign);
		}
	}
}
