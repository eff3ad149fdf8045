using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.LoadingScreen;
using WelbeVel.UI;

namespace Example
{
	/// <summary>
	/// The mission area: mission select in "Missions", the briefing and ad on the loading screen, and
	/// the scenes that LoadInScenes loads for a campaign mission.
	/// </summary>
	public static partial class GameScenes
	{
		public const int MissionCount = 28;

		/// <summary>
		/// The mission assets of the GUI built last, by mission number - 1 (the scene files' references).
		/// </summary>
		static MissionDataObject[] missionData = new MissionDataObject[0];

		static partial void RegisterMissionScenes()
		{
			EngineLoop.RegisterScene("Level_Scene", () => BuildMissionScene("Level_Scene", "Level"));
			EngineLoop.RegisterScene("Essentials", BuildEssentials);
			EngineLoop.RegisterScene("VictoryAnimation", () => BuildMissionScene("VictoryAnimation", "VictoryAnimation"));
			EngineLoop.RegisterScene("DefeatAnimation", () => BuildMissionScene("DefeatAnimation", "DefeatAnimation"));
			for(int i = 1; i <= MissionCount; i++)
			{
				int number = i;
				EngineLoop.RegisterScene("Mission" + number, () => BuildMission(number));
			}
			EngineLoop.RegisterScene("FakeLoading", BuildFakeLoading);
		}

		/// <summary>
		/// A scene that only shows the fake loading (with its ad) and unloads itself.
		/// </summary>
		static void BuildFakeLoading()
		{
			Root("FakeLoading").AddComponent<StartFakeLoading>();
			WakeAll();
		}

		/// <summary>
		/// A scene of the mission area with a plain root, and what the other areas add to it.
		/// </summary>
		static void BuildMissionScene(string name, string rootName)
		{
			Root(rootName);
			BuildContent(name);
		}

		static void BuildContent(string name)
		{
			BuildBattleContent(name);
			BuildObjectiveContent(name);
			BuildResultContent(name);
			WakeAll();
		}

		/// <summary>
		/// A campaign mission: its data and, in mission 2, a dialogue at the start.
		/// </summary>
		static void BuildMission(int number)
		{
			GameObject root = Root("Mission");
			SetField(root.AddComponent<Mission>(), "Data", missionData[number - 1]);
			if(number == 2)
			{
				DisplayDialogueText dialogue = root.AddComponent<DisplayDialogueText>();
				dialogue.Dialogue = Dialogue(DialogueCharacterID.Commander, "Enemy ships ahead.", DialogueCharacterID.Admiral, "Sink them all.");
			}
			BuildContent("Mission" + number);
		}

		/// <summary>
		/// The battle's HUD with its pause button, the pause menu and the dialogue box.
		/// </summary>
		static void BuildEssentials()
		{
			GameObject canvas = Root("BattleCanvas");
			canvas.AddComponent<Canvas>();
			MenuManager menuManager = canvas.AddComponent<MenuManager>();
			menuManager.StartupMenu = "";
			menuManager.OutOfFocusMenu = "Pause";
			// The HUD is no menu: with no menu open in play, Escape is the pause button's hotkey.
			MenuButton pauseButton = UIButtonObject(Child(canvas.transform, "Hud").transform, "PauseButton").gameObject.AddComponent<MenuButton>();
			pauseButton.MenuId = "Pause";
			pauseButton.Hotkey = KeyCode.Escape;
			MenuInfo pause = Menu(canvas, "Pause", 0);
			// With no startup menu to reopen, closing the last menu brings the time scale back.
			Button(pause, "BattleResumeButton", MenuButton.ButtonType.CloseCurrentMenu, null).CloseStartupMenu = true;
			menuManager.Menus = new MenuInfo[] { pause };

			GameObject dialogueRoot = Child(canvas.transform, "Dialogue");
			DialogueText dialogueText = dialogueRoot.AddComponent<DialogueText>();
			GameObject panel = Child(dialogueRoot.transform, "DialoguePanel");
			panel.AddComponent<CanvasGroup>();
			UIButton box = UIButtonObject(panel.transform, "DialogueBox");
			box.onClick.AddListener(dialogueText.OnClick);
			DOTweenAnimation fade = panel.AddComponent<DOTweenAnimation>();
			fade.animationType = DOTweenAnimation.AnimationType.Fade;
			fade.endValueFloat = 1;
			fade.duration = 0.3f;
			fade.autoPlay = false;
			fade.autoKill = false;
			fade.isIndependentUpdate = true;
			SetField(dialogueText, "TextboxPanel", panel);
			SetField(dialogueText, "Name", Label(panel.transform, "DialogueName"));
			SetField(dialogueText, "Text", Label(panel.transform, "DialogueLine"));
			SetField(dialogueText, "characterImage", Child(panel.transform, "DialoguePortrait").AddComponent<Image>());
			SetField(dialogueText, "textCompleteIcon", Child(panel.transform, "DialogueNextIcon"));
			SetField(dialogueText, "fadeTween", fade);
			BuildContent("Essentials");
		}

		/// <summary>
		/// Mission select in the Missions menu, the mission data, and the loading screen's briefing,
		/// tips and ad.
		/// </summary>
		static partial void AddMissionMenus(GameObject canvas, List<MenuInfo> menus)
		{
			missionData = new MissionDataObject[MissionCount];
			List<DialogueData> briefings = new List<DialogueData>();
			List<MissionDataObjective> objectives = new List<MissionDataObjective>();
			for(int i = 0; i < MissionCount; i++)
			{
				missionData[i] = ScriptableObject.CreateInstance<MissionDataObject>();
				missionData[i].name = "Mission" + (i + 1).ToString("00");
				missionData[i].SubTitle = "Mission " + (i + 1);
				missionData[i].Description = "Sink the enemy fleet.";
				// The first three missions are the tutorial: Normal only.
				for(int d = 0; d < (i < 3 ? 1 : 3); d++)
				{
					missionData[i].Rewards.Add(new Mission.MissionReward { SoftCurrencyReward = 500 + 250 * d, HardCurrencyReward = 5 + 5 * d });
				}
				briefings.Add(Dialogue(DialogueCharacterID.Commander, "Briefing of mission " + (i + 1) + "."));
				MissionDataObjective objective = ScriptableObject.CreateInstance<MissionDataObjective>();
				objective.MissionName = "Mission " + (i + 1);
				objective.Objectives = new string[] { "Destroy the enemy ships", "Stay alive" };
				objectives.Add(objective);
			}

			Database database = roots.Find(r => r.name == "Database").GetComponent<Database>();
			database.Missions = new List<MissionDataObject>(missionData);
			AddCharacter(database, DialogueCharacterID.Commander, "Commander");
			AddCharacter(database, DialogueCharacterID.Admiral, "Admiral");

			BuildMissionSelect(menus.Find(m => m.Id == "Missions").MenuRect);
			UIButtonObject(menus.Find(m => m.Id == "MainMenu").MenuRect, "SpecialMissionButton").gameObject.AddComponent<PlaySpecialMission>();

			// The settings panel slides in from the right and back out; it wakes with the menus, so its
			// effect is set up before the first open.
			MenuInfo settingsMenu = menus.Find(m => m.Id == "Settings");
			settingsMenu.InitializeMenu = true;
			GameObject settings = settingsMenu.MenuRect.gameObject;
			settings.AddComponent<CanvasGroup>();
			MenuEffectLocation slide = settings.AddComponent<MenuEffectLocation>();
			slide.MenuId = "Settings";
			slide.OpenEffect = new MenuEffectTransform.TransformEffect(ActiveState.None) { Duration = 0.5f };
			slide.CloseEffect = new MenuEffectTransform.TransformEffect(ActiveState.Disable) { Duration = 0.5f, Coordinate = new Vector3(800, 0, 0) };
			slide.DisableEffect = new MenuEffectTransform.TransformEffect(ActiveState.Disable) { Duration = 0.5f, Coordinate = new Vector3(800, 0, 0) };

			GameObject loadingRoot = roots.Find(r => r.name == "LoadingScreen");
			LoadingScreen loadingScreen = loadingRoot.GetComponent<LoadingScreen>();
			loadingRoot.AddComponent<ShowMediatedAdOnLoad>().timeoutLength = 2;
			Transform overlay = loadingScreen.OverLay.transform;
			GameObject briefingObject = Child(overlay, "MissionBriefing");
			briefingObject.SetActive(false);
			MissionBriefing briefing = briefingObject.AddComponent<MissionBriefing>();
			SetField(briefing, "briefing", briefings);
			SetField(briefing, "missionData", objectives);
			briefing.briefingText = Label(briefingObject.transform, "BriefingText");
			briefing.missionName = Label(briefingObject.transform, "BriefingMissionName");
			briefing.hint = Child(briefingObject.transform, "BriefingHint");
			briefing.missionObjectives = Label(overlay, "MissionObjectives");
			SetField(loadingScreen, "missionBriefing", briefingObject);
			SetField(loadingScreen, "missionObjectives", briefing.missionObjectives.gameObject);
			GameObject image = Child(overlay, "LoadingImage");
			image.AddComponent<RawImage>();
			image.AddComponent<LoadingScreenImage>().Screens = new Texture[] { new Texture2D(4, 4) { name = "Harbour" }, new Texture2D(4, 4) { name = "Convoy" } };
			Text tip = Label(overlay, "LoadingTip");
			tip.gameObject.AddComponent<LoadingScreenTips>().text = tip;
		}

		/// <summary>
		/// Episode tabs with their mission buttons, the difficulty toggles and the start button.
		/// </summary>
		static void BuildMissionSelect(Transform panel)
		{
			GameObject select = Child(panel, "MissionSelect");
			UISwitchMenu episodes = select.AddComponent<UISwitchMenu>();
			episodes.Menus = new GameObject[5];
			episodes.Buttons = new UIButton[5];
			for(int e = 0; e < 5; e++)
			{
				episodes.Menus[e] = Child(select.transform, "Episode" + (e + 1) + "Page");
				episodes.Buttons[e] = UIButtonObject(select.transform, "Episode" + (e + 1) + "Tab");
			}

			UIToggleGroup difficulty = Child(select.transform, "Difficulty").AddComponent<UIToggleGroup>();
			difficulty.Toggles = new UIButton[] { UIButtonObject(difficulty.transform, "NormalButton"), UIButtonObject(difficulty.transform, "HardButton"), UIButtonObject(difficulty.transform, "VeteranButton") };

			CanPlayMission canPlay = select.AddComponent<CanPlayMission>();
			canPlay.DifficultyToggleGroup = difficulty;
			canPlay.HardButton = difficulty.Toggles[1];
			canPlay.VeteranButton = difficulty.Toggles[2];
			canPlay.HardLocked = Child(difficulty.transform, "HardLocked");
			canPlay.VeteranLocked = Child(difficulty.transform, "VeteranLocked");
			canPlay.NormalCompleted = Child(difficulty.transform, "NormalCompleted");
			canPlay.HardCompleted = Child(difficulty.transform, "HardCompleted");
			canPlay.VeteranCompleted = Child(difficulty.transform, "VeteranCompleted");
			canPlay.EpisodeNumber = Label(select.transform, "EpisodeNumber");
			// Tabs by mission index: 0-2, 3-9, 10-16, 17-23, 24-27.
			int[] firstOfEpisode = { 0, 3, 10, 17, 24 };
			for(int i = 0; i < MissionCount; i++)
			{
				int e = 4;
				while(i < firstOfEpisode[e])
				{
					e--;
				}
				GameObject group = Child(episodes.Menus[e].transform, "Mission" + (i + 1));
				ButtonStateGroup buttons = group.AddComponent<ButtonStateGroup>();
				buttons.ActiveButton = LabelledButton(group.transform, "Mission" + (i + 1) + "Button");
				buttons.InActiveButton = LabelledButton(group.transform, "Mission" + (i + 1) + "Locked");
				buttons.SelectedButton = LabelledButton(group.transform, "Mission" + (i + 1) + "Selected");
				canPlay.buttons.Add(buttons);
			}
			UIButton start = UIButtonObject(select.transform, "StartMissionButton");
			start.onClick.AddListener(canPlay.StartMission);
			// The start button pulses.
			start.buttonBehaviours.Add(start.gameObject.AddComponent<YoyoScale>());
		}

		static UIButton LabelledButton(Transform parent, string name)
		{
			UIButton button = UIButtonObject(parent, name);
			button.Text = Label(button.transform, name + "Text");
			return button;
		}

		static void AddCharacter(Database database, DialogueCharacterID id, string name)
		{
			if(database.GetDialogueCharacter(id) == null)
			{
				database.DialogueCharacters.Add(new Database.DialogueCharacter { ID = id, Name = name });
			}
		}

		/// <summary>
		/// A dialogue asset of (character, line) pairs.
		/// </summary>
		static DialogueData Dialogue(params object[] lines)
		{
			DialogueData data = ScriptableObject.CreateInstance<DialogueData>();
			data.Dialogue = new DialogueData.DialogueSequenceData();
			data.Dialogue.Dialogues = new DialogueData.DialogueInfo[lines.Length / 2];
			for(int i = 0; i < data.Dialogue.Dialogues.Length; i++)
			{
				data.Dialogue.Dialogues[i] = new DialogueData.DialogueInfo { Character = (DialogueCharacterID)lines[2 * i], Text = (string)lines[2 * i + 1] };
			}
			return data;
		}
	}
}
