/*
 * Keeps a stack of open menus, newest at index 0, and turns open and close requests into MenuInfo
 * state changes. The string and settings overloads funnel into the index-based ones, which update
 * history, Time.timeScale and listeners through MenuChanged. SetMenuState lets one menu play
 * effects at a time and parks a request for another menu until MenuEffectFinish. Menus can be
 * queued by scene name and opened when sceneLoaded fires for that scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

namespace WelbeVel.UI
{
	public class MenuManager : MonoBehaviour
	{

		public MenuInfo[] Menus;                
		public KeyCode CloseCurrentMenuKey = KeyCode.Escape;
		public Action<MenuInfo> OnMenuChanged;

		/// <summary>
		/// _history[0] is the current menu; AddMenusToHistory keeps each menu at most once.
		/// </summary>
		protected List<MenuInfo> _history = new List<MenuInfo>();
		protected MenuInfo _currentEffectMenu;
		/// <summary>
		/// One slot only: a second request arriving while an effect plays replaces the first.
		/// </summary>
		protected MenuInfo _pendingMenu;
		protected MenuState _pendingMenuState;
		/// <summary>
		/// Static, so entries are shared by all instances and remain after this one is destroyed.
		/// </summary>
		protected static List<MenuSceneLoadInfo> _menuSceneLoadInfo = new List<MenuSceneLoadInfo>();

		[MenuName]
		public string StartupMenu;
		[MenuName]
		public string OutOfFocusMenu;

		protected Dictionary<MessageType,MessageWindowsInfo> messagesWindows= new Dictionary<MessageType, MessageWindowsInfo>();

		public bool IgnoreStartupMenu;

		/// <summary>
		/// Set when the close key opened a menu, so the key-up that follows in Update is swallowed
		/// instead of closing that menu at once.
		/// </summary>
		private bool usedCloseKeyToOpenMenuToggle;

		/// <summary>
		/// Time scale captured before the first menu of an empty history opens; restored when
		/// history empties or this object is destroyed.
		/// </summary>
		protected float _resetTimeScale;
		protected bool _started;
		[NonSerialized]
		protected static MenuManager _instance;
		public static MenuManager Instance 
		{
			get 
			{
				if(_instance == null)
				{
					_instance = FindObjectOfType<MenuManager>();
				}
				return _instance;

			}
		}

		public MenuInfo currentMenu
		{
			get
			{
				if(_history == null)
				{
					return null;
				}

				if(_history.Count > 0)
				{
					return _history[0];
				}
				else
				{
					return null;
				}
			}
		}

		public string CurrentMenuName
		{
			get
			{
				if(_history.Count > 0 )
				{
					return _history[0].Name;
				}

				return string.Empty;
			}
		}

		public int HistoryCount
		{ 
			get
			{
				return _history.Count; 
			}
		}

		#region protected class
		/// <summary>
		///  This class hold the info about the MessageMenu
		/// </summary>
		protected class MessageWindowsInfo
		{
			public int index;
			public MessageMenu messageMenu;
		}

		protected class MenuSceneLoadInfo
		{
			public string MenuId;
			public string SceneName;
			public MenuSettings MenuSettings;
		}

		#endregion

		#region protected voids

		protected virtual void Awake()
		{
			if(_instance == null)
			{
				_instance = this;
			}

			// Each menu starts active or hidden per InitializeMenu; the first menu found for each
			// MessageType becomes that type's message window, and later ones of the same type are
			// ignored.
			for(int i = 0 ; i < Menus.Length;i++)
			{
				MenuInfo mi = Menus[i];

				if(mi.MenuRect == null)
				{
					Debug.LogError ("MenuManager: " + mi.Id + " is NULL (delete this array element if you don't need it)");
					continue;
				}

				MessageMenu mm = mi.MenuRect.GetComponent<MessageMenu>();

				if(mm != null && !messagesWindows.ContainsKey(mm.MessageType))
				{
					MessageWindowsInfo mwi = new MessageWindowsInfo();
					mwi.index = i;
					mwi.messageMenu = mm;
					messagesWindows.Add(mm.MessageType, mwi);
				}

				if(mi.MenuRect != null)
				{
					mi.MenuRect.gameObject.SetActive(mi.InitializeMenu);
				}
			}

			SceneManager.sceneLoaded += sceneLoaded;

		}

		protected virtual void Start()
		{

			// Menus left active by InitializeMenu are hidden again unless they are the startup
			// menu, which OpenMenu then opens.
			foreach(MenuInfo mi in Menus)
			{
				if(mi.InitializeMenu && StartupMenu != mi.Id)
				{
					mi.MenuRect.gameObject.SetActive(false);
				}
			}

			_started = true;

			_resetTimeScale = Time.timeScale;

			OpenMenu(StartupMenu, false, true);
		}

		protected virtual void sceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
		{
			List<MenuSceneLoadInfo> mslis = _menuSceneLoadInfo.FindAll(x => x.SceneName == scene.name);

			foreach(MenuSceneLoadInfo msli in mslis)
			{
				OpenMenu(msli.MenuId, msli.MenuSettings);

				_menuSceneLoadInfo.Remove(msli);
			}
		}

		protected virtual void OnApplicationFocus(bool focusStatus)
		{
			if(!_started)
			{
				return;
			}

			// Focus changes are ignored while the startup menu is on top, unless IgnoreStartupMenu
			// is set. Otherwise the out-of-focus menu opens with closeParent true. This runs on
			// gaining and on losing focus alike.
			if(currentMenu != null && !IgnoreStartupMenu && StartupMenu != string.Empty && currentMenu.Id == StartupMenu)
			{
				return;
			}

			OpenMenu(OutOfFocusMenu, true, true);
		}

		#endregion

		#region Public voids
		public virtual MenuInfo GetMenuInfo(string id)
		{
			if(Menus == null)
			{
				return null;
			}

			return Array.Find(Menus, m => m.Id == id);
		}
		public virtual void CloseAllMenus(bool closeStartUpMenu = false)
		{
			Time.timeScale = _resetTimeScale;

			if(Menus == null)
			{
				return;
			}

			foreach(MenuInfo menu in Menus)
			{
				if(!closeStartUpMenu && menu.Id == StartupMenu)
				{
					continue;
				}

				if(menu.MenuRect != null)
				{
					SetMenuState(menu, MenuState.Close);
				}
			}

			_history.Clear();

			MenuChanged(null);

			// The startup menu that stays is opened again, as the menu above it may have disabled it.
			if(!closeStartUpMenu)
			{
				OpenMenu(StartupMenu, false, true);
			}
		}



		public static void OpenMenuInScene(string id, string sceneName, MenuSettings menuSettings = null)
		{
			// An active target scene opens the menu now; otherwise the request waits in the static
			// list until sceneLoaded sees a scene of that name.
			if(SceneManager.GetActiveScene().name == sceneName)
			{
				Instance.OpenMenu(id, menuSettings);
			}
			else
			{
				MenuSceneLoadInfo newMenu = new MenuSceneLoadInfo();
				newMenu.MenuId = id;
				newMenu.SceneName = sceneName;
				newMenu.MenuSettings = (menuSettings == null) ? new MenuSettings() : menuSettings;

				_menuSceneLoadInfo.Add(newMenu);
			}
		}

		public static void ClearAllOpenMenuInScenes()
		{
			_menuSceneLoadInfo.Clear();
		}

		public static void ClearOpenMenuInScenes(string id, string sceneName)
		{
			_menuSceneLoadInfo.RemoveAll(a => a.MenuId == id && a.SceneName == sceneName);
		}

		public static void ClearOpenMenuInScenes(string sceneName)
		{
			_menuSceneLoadInfo.RemoveAll(a => a.SceneName == sceneName);
		}

		public virtual MenuInfo OpenMenu(string id, MenuSettings menuSettings)
		{
			if(menuSettings == null)
			{
				menuSettings = new MenuSettings();
			}
			return OpenMenu(id, menuSettings.closeParent, menuSettings.saveInHistory);

		}
		public virtual MenuInfo OpenMenu(string id, bool closeParent = false, bool saveInHistory = true)
		{
			// Before the lookup, the main menu and pause ids trigger calls on external singletons;
			// any other non-empty id triggers a hide call.
			Adunion4Unity.Instance.plusLog ("MenuManager.OpenMenu, id== "+id);

			if (id=="MainMenu") 
			{
				Adunion4Unity.Instance.ShowFullScreenAd ("10");

				Adunion4Unity.Instance.showFreeTankIcon ();
				Adunion4Unity.Instance.showMainPromoteIcon ();
			} 
			else if(id!="")
			{
				Adunion4Unity.Instance.HiddenVideoIcon ();
			}

            if (id == "Pause")
            {
                AdVedioCallBack.Instance.stratPauseTimer();
            }
            // An empty id, such as an unset StartupMenu or OutOfFocusMenu, opens nothing; an
            // unknown id gives index -1, which the index overload rejects.
            if (id == string.Empty)
			{
				return null;
			}

			int index = Array.FindIndex(Menus,m => m.Id == id);
			return OpenMenu(index, closeParent, saveInHistory);
		}
		public virtual MenuInfo OpenMenu(string id,KeyCode buttonToOpen, bool closeParent = false, bool saveInHistory = true)
		{
			if(!usedCloseKeyToOpenMenuToggle && buttonToOpen == CloseCurrentMenuKey)
			{
				usedCloseKeyToOpenMenuToggle = true;
			}
			return OpenMenu(id, closeParent, saveInHistory);
		}

		public virtual MenuInfo OpenMenu(int index, bool closeParent = false, bool saveInHistory = true)
		{
	
			if(index < 0 || index >= Menus.Length)
			{
				return null;
			}

			// Asking again for the current top menu returns it without touching history or time
			// scale.
			if(currentMenu == Menus[index])
			{
				return currentMenu;
			}

			if(_history.Count == 0)
			{
				_resetTimeScale = Time.timeScale;
			}

			// The previous top is disabled, not closed, and stays in history, so closing this menu
			// reopens it.
			if(closeParent && _history.Count > 0)
			{
				SetMenuState(_history[0], MenuState.Disable);
			}

			MenuInfo mi = Menus[index];

			SetMenuState(mi, MenuState.Open);

			Time.timeScale = mi.TimeScale;

			if(saveInHistory)
			{
				AddMenusToHistory(mi);
			}

			MenuChanged(mi);

			return mi;
		}

		public virtual void CloseMenu(string id)
		{
            Adunion4Unity.Instance.plusLog ("MenuManager.CloseMenu, id== "+id);
            if (id == "Pause")
            {
                AdVedioCallBack.Instance.stopPauseTimer();
            }
			if(id == string.Empty)
			{
				return;
			}

				CloseMenu(Array.FindIndex(Menus,m => m.Id == id));
            Adunion4Unity.Instance.plusLog("MenuManager.GetCurMenu== " + CurrentMenuName);
            if ("MainMenu"==CurrentMenuName)
            {
                Adunion4Unity.Instance.showFreeTankIcon();
            }
            

        }

		public virtual void CloseMenu(int index)
		{
			if(index < 0 || index >= Menus.Length)
			{
				return;
			}

			MenuInfo mi = Menus[index];
			SetMenuState(mi, MenuState.Close);
			// Closing a menu below the top only drops it from history, and the top is sent Open
			// again, e.g. [C, B, A] closing B leaves [C, A].
			RemoveMenuFromHistory(mi);

			if(_history.Count > 0)
			{
				MenuInfo m = _history[0];
				Time.timeScale = m.TimeScale;
				SetMenuState(m, MenuState.Open);
				MenuChanged(m);
			}
			else
			{
				Time.timeScale = _resetTimeScale;
				MenuChanged(null);
			}
		}
		public MenuInfo GetCurrentMenu()
		{
			if (_history.Count == 0)
				return null;
			else
				return _history [0];
		}

		public virtual void CloseCurrentMenu(bool closeStartUpMenu = false)
		{
            Adunion4Unity.Instance.plusLog("Before  MenuManager.CloseCurrentMenu,currentMenu== "+CurrentMenuName);
            if (_history.Count == 0)
				return;
			
			MenuInfo mi = _history[0];

			// With the startup menu as the only entry and closeStartUpMenu false, nothing happens.
			if(!closeStartUpMenu && _history.Count == 1 && mi != null && mi.Id == StartupMenu)
			{
				return;
			}

			SetMenuState(mi, MenuState.Close);
			RemoveMenuFromHistory(mi);

			if(_history.Count > 0)
			{
				MenuInfo m = _history[0];
				Time.timeScale = m.TimeScale;
				SetMenuState(m, MenuState.Open);

				if(_history.Count != 0 && StartupMenu != string.Empty)
				{
					MenuChanged(m);
				}
			}
			if(_history.Count == 0)
			{
				// Emptying history without closeStartUpMenu reopens the startup menu, whose
				// TimeScale then applies through OpenMenu.
				if(!closeStartUpMenu)
				{
					OpenMenu(StartupMenu, false, true);
				}

				else
				{
					Time.timeScale = _resetTimeScale;
					MenuChanged(null);
				}
			}

            Adunion4Unity.Instance.plusLog("After MenuManager.CloseCurrentMenu,currentMenu== " + CurrentMenuName);
            if ("MainMenu" == CurrentMenuName)
            {
                Adunion4Unity.Instance.showFreeTankIcon();
                Adunion4Unity.Instance.showMainPromoteIcon();
            }
        }

		public MessageMenu MessageBox(string message, MessageType messageType = MessageType.Default, Action onConformClick = null, Action onCancelClick = null)
		{
			return MessageBox(message, string.Empty, messageType, onConformClick, onCancelClick);
		}
		public virtual MessageMenu MessageBox(string message,string titel = "", MessageType messageType = MessageType.Default,Action onConformClick = null, Action onCancelClick = null)
		{
			// Returns null when Awake registered no window of that MessageType.
			if(!messagesWindows.ContainsKey(messageType))
			{
				return null;
			}


			MessageWindowsInfo mwi = messagesWindows[messageType];

			// MenuIndex lets the window close itself through CloseMenu(int) when a button is
			// clicked.
			mwi.messageMenu.MenuIndex = mwi.index;
			mwi.messageMenu.Message = message;
			mwi.messageMenu.Titel = titel;
			mwi.messageMenu.Initialize(onConformClick, onCancelClick);

			OpenMenu(mwi.index,false,true);

			return mwi.messageMenu;

		}

		#endregion

		#region Protected voids
		protected void AddMenusToHistory(MenuInfo menu)
		{
			// Moves the menu to the front: absent (-1) is inserted, elsewhere is removed then
			// inserted, at 0 is left as is, e.g. [B, A] adding A gives [A, B].
			int index = _history.IndexOf(menu);
			if(index != 0 && index != -1)
			{
				_history.RemoveAt(index);
			}
			if(index != 0)
			{
				_history.Insert(0, menu);
			}
		}

		protected void RemoveMenuFromHistory(MenuInfo menu)
		{
			if(_history.Count == 0)
			{
				return;
			}
			_history.Remove(menu);
		}

		protected virtual void SetMenuState(MenuInfo menu, MenuState menuState)
		{
			if(menu == null)
			{
				return;
			}

			// The menu already playing effects gets its new state at once; another menu waits only
			// while that one still plays.
			if(_currentEffectMenu == menu)
			{
				menu.SetMenuState(menuState);
			}
			else if(IsMenuPlayingEffect())
			{
				_pendingMenu = menu;
				_pendingMenuState = menuState;
			}
			else
			{
				_currentEffectMenu = menu;
				menu.SetMenuState(menuState);
				menu.OnEffectFinish += MenuEffectFinish;
			}

		}

		protected bool IsMenuPlayingEffect()
		{
			if(_currentEffectMenu != null && _currentEffectMenu.IsPlayingEffect)
			{
				return true;
			}
			return false;
		}
		protected virtual void MenuEffectFinish(MenuInfo menu)
		{
			// Nothing is pending, or the finished menu is itself the pending one, so nothing is
			// applied.
			if(_pendingMenu == null || menu == _pendingMenu)
			{
				return;
			}

			// The parked state is applied directly; the pending menu then becomes the effect menu
			// and the finished one stops being listened to.
			_pendingMenu.SetMenuState(_pendingMenuState);

			menu.OnEffectFinish -= MenuEffectFinish;
			_currentEffectMenu = _pendingMenu;
			_currentEffectMenu.OnEffectFinish += MenuEffectFinish;
			_pendingMenu = null;

		}

		protected virtual void MenuChanged(MenuInfo menu)
		{	
			if(OnMenuChanged != null)
			{
				OnMenuChanged(menu);
			}
			// Screen names carry the menu's Name; a null menu or one flagged IgnoreAnalyticsScreen
			// is not reported.
			if(menu != null && !menu.IgnoreAnalyticsScreen)
			{
				WelbeVel.Analytics.AnalyticsManager.CreateScreen("Menu name:" + menu.Name);
			}

		}
		#endregion
		#region Unity voids

		protected virtual void OnDestroy()
		{
			Time.timeScale = _resetTimeScale;
			SceneManager.sceneLoaded -= sceneLoaded;
		}

		protected virtual void Update()
		{
			if(Input.GetKeyUp(CloseCurrentMenuKey))
			{
				// The close key does nothing while the active scene is named GUI; otherwise it
				// closes the top menu with closeStartUpMenu true, so even the startup menu closes.
				if(SceneManager.GetActiveScene().name != "GUI")
				{
					if(usedCloseKeyToOpenMenuToggle)
					{
						usedCloseKeyToOpenMenuToggle = false;
						return;
					}
					CloseCurrentMenu(true);
				}
			}
		}
		#endregion
	}
}
