/*
 * Base for effects attached to a menu. Awake finds the MenuInfo for MenuId through MenuManager
 * and, if one exists, registers the effect with it; OnDestroy unregisters it. Subclasses implement
 * the open, close and disable hooks and call EffectFinish to raise OnEffectFinish.
 */
using System;
using UnityEngine;

namespace WelbeVel.UI {
    [RequireComponent(typeof(CanvasGroup))]
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    public abstract class MenuEffectBase : MonoBehaviour, IMenuEffect {
        public MenuInfo Menu { get; private set; }
        [MenuName] public string MenuId;

        /// <summary>
        /// Defaults to false; subclasses override it to report waiting.
        /// </summary>
        public virtual bool WaitforEffectToFinish {
            get { return false; }
        }

        public abstract void MenuOpen();
        public abstract void MenuClose();
        public abstract void MenuDisable();
        protected Transform myTransform;

        public event Action<IMenuEffect> OnEffectFinish;

        protected virtual void Awake() {
            myTransform = transform;
            // MenuManager.Instance must already exist here; an unknown MenuId leaves the effect
            // unregistered.
            Menu = MenuManager.Instance.GetMenuInfo(MenuId);
            if (Menu == null)
                return;

            IniEffect();
        }

        protected virtual void IniEffect() {
            Menu.AddEffect(this);
        }

        protected virtual void OnDestroy() {
            if (Menu != null)
                Menu.RemoveEffect(this);
        }

        protected virtual void EffectFinish() {
            if (OnEffectFinish != null)
                OnEffectFinish(this);
        }

        protected virtual void SetActiveState(ActiveState state) {
            switch (state) {
                case ActiveState.Enable:
                    gameObject.SetActive(true);
                    break;
                case ActiveState.Disable:
                    gameObject.SetActive(false);
                    break;
                // Any other state, such as None, leaves the object's active state as it is.
                default:
                    return;
            }
        }
    }
}
