/*
 * Turns a UIButton into a menu command. A click, or a hotkey when no menu is open, asks
 * MenuManager to open a menu, close one, close all or close the current one according to Type.
 * Unless ButtonActiveState is AlwaysOn, the button follows MenuManager's menu-change event and
 * sets its UIButton state from the menu now shown. Listeners added in Awake are removed in
 * OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace WelbeVel.UI {
    [RequireComponent(typeof(UIButton))]
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    public class MenuButton : MonoBehaviour {
        public enum ButtonType {
            OpenMenu,
            CloseMenu,
            CloseAllMenus,
            CloseCurrentMenu
        }

        [MenuName] public string MenuId;
        public ButtonType Type;
        public bool CloseStartupMenu;
        private bool toggle;
        public KeyCode Hotkey = KeyCode.None;
        public UIButton UIButton { get; protected set; }
        public bool CloseParentMenu = true;
        public bool SaveMenuToHistory = true;

        public ButtonState ButtonActiveState = ButtonState.AlwaysOn;

        public void OnPointerClick() {
            ActivateMenuButton();
        }

        /// <summary>
        /// A hotkey other than None selects the OpenMenu overload that also receives the key.
        /// </summary>
        public void ActivateMenuButton(KeyCode _hotKey = KeyCode.None) {
            if (MenuManager.Instance == null)
                return;

            switch (Type) {
                case ButtonType.OpenMenu:

                    if (_hotKey == KeyCode.None)
                        MenuManager.Instance.OpenMenu(MenuId, CloseParentMenu, SaveMenuToHistory);
                    else
                        MenuManager.Instance.OpenMenu(MenuId, _hotKey, CloseParentMenu, SaveMenuToHistory);

                    break;
                case ButtonType.CloseMenu:
                    MenuManager.Instance.CloseMenu(MenuId);
                    break;
                case ButtonType.CloseAllMenus:
                    MenuManager.Instance.CloseAllMenus(CloseStartupMenu);
                    break;
                case ButtonType.CloseCurrentMenu:
                    MenuManager.Instance.CloseCurrentMenu(CloseStartupMenu);
                    break;
            }
        }

        protected virtual void Awake() {
            UIButton = GetComponent<UIButton>();
            UIButton.onClick.AddListener(OnPointerClick);
            // Subscribing needs MenuManager to exist by this Awake; the direct call syncs the
            // state with the menu already open.
            if (MenuManager.Instance != null && ButtonActiveState != ButtonState.AlwaysOn) {
                MenuManager.Instance.OnMenuChanged += OnMenuChanged;
                OnMenuChanged(MenuManager.Instance.currentMenu);
            }
        }

        protected virtual void OnMenuChanged(MenuInfo menuInfo) {
            if (Type == ButtonType.CloseCurrentMenu) {
                // With only the startup menu in history and CloseStartupMenu off, there is nothing
                // this button may close, so it is set off.
                if (MenuManager.Instance.HistoryCount == 1 && menuInfo.Id == MenuManager.Instance.StartupMenu &&
                    !CloseStartupMenu) {
                    UIButton.SetButtonState(ButtonActiveState, false);
                }
                else {
                    UIButton.SetButtonState(ButtonActiveState, menuInfo != null);
                }
            }
            else {
                if (menuInfo != null) {
                    // Open and close buttons are on only while their own MenuId is the current
                    // menu.
                    UIButton.SetButtonState(ButtonActiveState, menuInfo.Id == MenuId);
                }
                else {
                    UIButton.SetButtonState(ButtonActiveState, false);
                }
            }
        }

        /// <summary>
        /// Unsubscribing here stops a destroyed button from receiving menu-change calls.
        /// </summary>
        private void OnDestroy() {
            if (UIButton != null)
                UIButton.onClick.RemoveListener(OnPointerClick);

            if (MenuManager.Instance != null)
                MenuManager.Instance.OnMenuChanged -= OnMenuChanged;
        }

        protected virtual void Update() {
            // Hotkeys act only while no menu is open.
            if (Input.GetKeyDown(Hotkey) && MenuManager.Instance.GetCurrentMenu() == null) {
                ActivateMenuButton(Hotkey);
            }
        }
    }
}
