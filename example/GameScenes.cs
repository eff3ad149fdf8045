using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelbeVel.LoadingScreen;
using WelbeVel.UI;

namespace Example
{
	/// <summary>
	/// What each scene that the game loads holds, built with the game's own classes in the plainest
	/// form that lets its code run. Scene files are not written; these builders stand in for them.
	/// Objects are made inactive, set up, then woken together, as a scene load wakes its objects.
	/// </summary>
	public static partial class GameScenes
	{
		static readonly List<GameObject> roots = new List<GameObject>();

		public static void Register()
		{
			EngineLoop.RegisterScene("GUI", BuildGui);
			RegisterMissionScenes();
			RegisterBattleScenes();
			RegisterObjectiveScenes();
			RegisterResultScenes();
			RegisterGarageScenes();
			RegisterRewardScenes();
			RegisterStoreScenes();
		}

		// Each area of the game adds its scenes and its menus in "GUI" in a file of its own.
		static partial void RegisterMissionScenes();
		static partial void RegisterBattleScenes();
		static partial void RegisterObjectiveScenes();
		static partial void RegisterResultScenes();
		static partial void RegisterGarageScenes();
		static partial void RegisterRewardScenes();
		static partial void RegisterStoreScenes();
		// What the battle, objective and result areas add to a scene that the mission area builds
		// ("Level_Scene", "Essentials", "Mission1", "VictoryAnimation"...), called by its builders.
		static partial void BuildBattleContent(string sceneName);
		static partial void BuildObjectiveContent(string sceneName);
		static partial void BuildResultContent(string sceneName);
		static partial void AddMissionMenus(GameObject canvas, List<MenuInfo> menus);
		static partial void AddBattleMenus(GameObject canvas, List<MenuInfo> menus);
		static partial void AddResultMenus(GameObject canvas, List<MenuInfo> menus);
		static partial void AddGarageMenus(GameObject canvas, List<MenuInfo> menus);
		static partial void AddRewardMenus(GameObject canvas, List<MenuInfo> menus);
		static partial void AddStoreMenus(GameObject canvas, List<MenuInfo> menus);

		/// <summary>
		/// The first scene: the menus, the loading screen and the game's persistent managers.
		/// </summary>
		public static void BuildGui()
		{
			Root("EventSystem").AddComponent<EventSystem>();
			Root("Account").AddComponent<Account>();
			Root("Database").AddComponent<Database>();
			Root("LevelManager").AddComponent<LevelManager>();
			Root("LoadInScenes").AddComponent<LoadInScenes>();
			BuildLoadingScreen();

			GameObject canvas = Root("Canvas");
			canvas.AddComponent<Canvas>();
			MenuManager menuManager = canvas.AddComponent<MenuManager>();
			menuManager.StartupMenu = "MainMenu";
			menuManager.OutOfFocusMenu = "Pause";

			MenuInfo mainMenu = Menu(canvas, "MainMenu", 1);
			Button(mainMenu, "PlayButton", MenuButton.ButtonType.OpenMenu, "Missions");
			Button(mainMenu, "SettingsButton", MenuButton.ButtonType.OpenMenu, "Settings");

			MenuInfo missions = Menu(canvas, "Missions", 1);
			Button(missions, "MissionsBackButton", MenuButton.ButtonType.CloseCurrentMenu, null);

			MenuInfo settings = Menu(canvas, "Settings", 1);
			Button(settings, "SettingsBackButton", MenuButton.ButtonType.CloseCurrentMenu, null);

			MenuInfo pause = Menu(canvas, "Pause", 0);
			Button(pause, "ResumeButton", MenuButton.ButtonType.CloseCurrentMenu, null);

			MenuInfo message = Menu(canvas, "MessageBox", 0);
			MessageMenu messageMenu = message.MenuRect.gameObject.AddComponent<MessageMenu>();
			messageMenu.MessageType = MessageType.Default;
			messageMenu.TitelText = Label(message.MenuRect, "MessageTitle");
			messageMenu.Text = Label(message.MenuRect, "MessageText");
			messageMenu.ConfirmButton = new UIButton[] { UIButtonObject(message.MenuRect, "ConfirmButton") };
			messageMenu.CancelButton = new UIButton[] { UIButtonObject(message.MenuRect, "CancelButton") };

			List<MenuInfo> menus = new List<MenuInfo> { mainMenu, missions, settings, pause, message };
			AddMissionMenus(canvas, menus);
			AddBattleMenus(canvas, menus);
			AddResultMenus(canvas, menus);
			AddGarageMenus(canvas, menus);
			AddRewardMenus(canvas, menus);
			AddStoreMenus(canvas, menus);
			menuManager.Menus = menus.ToArray();
			WakeAll();
		}

		static void BuildLoadingScreen()
		{
			GameObject root = Root("LoadingScreen");
			LoadingScreen loadingScreen = root.AddComponent<LoadingScreen>();
			loadingScreen.OverLay = Child(root.transform, "LoadingOverlay");
			loadingScreen.BlackOverLay = Child(root.transform, "BlackOverlay");
			loadingScreen.loadingBar = Child(loadingScreen.OverLay.transform, "LoadingBar").AddComponent<Image>();
			loadingScreen.loadingText = Label(loadingScreen.OverLay.transform, "LoadingText");
			loadingScreen.loadingTextClass = loadingScreen.loadingText.gameObject.AddComponent<LoadingText>();
			loadingScreen.loadingTextClass.textComponent = loadingScreen.loadingText;
			loadingScreen.loadingIcon = Child(loadingScreen.OverLay.transform, "LoadingIcon");
			loadingScreen.StartBattle = UIButtonObject(loadingScreen.OverLay.transform, "StartBattle");
			loadingScreen.startBattleCurve = AnimationCurve.Linear(0, 0, 1, 1);
			loadingScreen.OverLay.SetActive(false);
			loadingScreen.BlackOverLay.SetActive(false);
		}

		/// <summary>
		/// A menu panel under the canvas, hidden until MenuManager opens it.
		/// </summary>
		internal static MenuInfo Menu(GameObject canvas, string id, float timeScale)
		{
			MenuInfo menu = new MenuInfo();
			menu.Id = id;
			menu.Name = id;
			menu.menuOrder = -1;
			menu.TimeScale = timeScale;
			menu.MenuRect = Child(canvas.transform, id).GetComponent<RectTransform>();
			return menu;
		}

		internal static MenuButton Button(MenuInfo menu, string name, MenuButton.ButtonType type, string menuId)
		{
			UIButton button = UIButtonObject(menu.MenuRect, name);
			MenuButton menuButton = button.gameObject.AddComponent<MenuButton>();
			menuButton.Type = type;
			menuButton.MenuId = menuId;
			return menuButton;
		}

		internal static UIButton UIButtonObject(Transform parent, string name)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<Image>();
			UIButton button = go.AddComponent<UIButton>();
			return button;
		}

		internal static Text Label(Transform parent, string name)
		{
			return Child(parent, name).AddComponent<Text>();
		}

		/// <summary>
		/// A scene root, made inactive so that its components wake only once the scene is set up.
		/// </summary>
		internal static GameObject Root(string name)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			go.SetActive(false);
			roots.Add(go);
			return go;
		}

		internal static GameObject Child(Transform parent, string name)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>
		/// Sets a serialized field that the inspector would set, private ones included.
		/// </summary>
		internal static void SetField(object target, string name, object value)
		{
			System.Reflection.FieldInfo field = null;
			for(Type t = target.GetType(); field == null && t != null; t = t.BaseType)
			{
				field = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			}
			field.SetValue(target, value);
		}

		internal static void WakeAll()
		{
			foreach(GameObject go in roots)
			{
				go.SetActive(true);
			}
			roots.Clear();
		}
	}
}
