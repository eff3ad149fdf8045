/*
 * Holds one menu's inspector settings and drives its state changes. SetMenuState either shows or
 * hides the menu's rect and reports completion at once, or it starts every registered effect. In
 * the second case, completion comes through EffectFinish once each effect that asked to be waited
 * on has called back. Completion goes out through OnEffectFinish, which MenuManager uses to apply
 * a parked state change; component handlers and the UnityEvents fire on each change.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

namespace WelbeVel.UI
{
	[Serializable]
	public class MenuInfo
	{
		public string Id;
		public string Name;
		public int menuOrder;
		public bool InitializeMenu;
		public bool IgnoreAnalyticsScreen;
		public RectTransform MenuRect;

		[Space]
		public UnityEvent MenuOpen;
		public UnityEvent MenuDisable;
		public UnityEvent MenuClosed;
		public Action<MenuInfo> OnEffectFinish;

		/// <summary>
		/// MenuManager copies this into Time.timeScale when this menu opens or becomes the top of
		/// history again; 0 pauses game time.
		/// </summary>
		public float TimeScale= 1;
		
		public MenuState MenuState
		{ 
			get;
			protected set;
		}

		public bool IsPlayingEffect
		{ 
			get;
			protected set;
		}

		/// <summary>
		/// AddEffect skips an effect already present, so each effect is subscribed to EffectFinish
		/// once.
		/// </summary>
		protected List<EffectsInfo> effects = new List<EffectsInfo>(); 


		public void AddEffect(IMenuEffect effect)
		{
			if(effects.Find(e => e.Effect == effect) == null)
			{
				effect.OnEffectFinish += EffectFinish;

				EffectsInfo ei = new EffectsInfo();
				ei.Effect = effect;

				effects.Add(ei);
			}
		}

		public void RemoveEffect(IMenuEffect effect)
		{
			// Unsubscribed before the lookup; removing a handler that was never attached does
			// nothing, so unknown effects are harmless.
			effect.OnEffectFinish -= EffectFinish;

			int index = effects.FindIndex(e => e.Effect == effect);

			if(index != -1)
			{
				effects.RemoveAt(index);
			}
		}


		public void SetMenuState(MenuState state)
		{
			if(effects.Count == 0)
			{
				// Without effects, only Open leaves the rect active; Disable and Close both hide
				// it.
				MenuRect.gameObject.SetActive(state == MenuState.Open);

				IsPlayingEffect = false;
				switch (state)
				{
				case MenuState.Open:
				{

					MenuUtilitys.InterfaceFunctionCall<IMenuOpen>(MenuRect, "MenuOpen");
					InvokeMenuState(MenuOpen);
					break;
				}
				case MenuState.Disable:
				{
					MenuUtilitys.InterfaceFunctionCall<IMenuDisable>(MenuRect, "MenuDisable");

					InvokeMenuState(MenuDisable);
					break;					 
				}
				case MenuState.Close:
				{
					MenuUtilitys.InterfaceFunctionCall<IMenuClose>(MenuRect, "MenuClose");

					InvokeMenuState(MenuClosed);
					break;
				}

				}

				EffectFinishCallback();
			}
			else
			{
				// With effects, the rect stays active for every state, Close included, while the
				// effects run.
				MenuRect.gameObject.SetActive(true);

				bool haveWaitforEffectFinishSetTo1 = false;

				foreach(EffectsInfo ei in effects)
				{
					if(ei == null)
					{
						continue;
					}

					switch(state)
					{
					case MenuState.Open:
						{
							ei.Effect.MenuOpen();

							break; 
						}
					case MenuState.Close:
						{
							ei.Effect.MenuClose();

							break; 
						}
					case MenuState.Disable:
						{
							ei.Effect.MenuDisable();

							break; 
						}
					}

					// An effect that does not ask to be waited on counts as finished at once; if
					// none asks, IsPlayingEffect ends false.
					ei.WaitForEffectFinish = ei.Effect.WaitforEffectToFinish;
					if(ei.WaitForEffectFinish)
						haveWaitforEffectFinishSetTo1 = true;
				}

				// The menu's handlers and events run once, however many effects it has.
				MenuUtilitys.InterfaceFunctionCall(MenuRect, state);
				switch(state)
				{
				case MenuState.Open:
					{
						InvokeMenuState(MenuOpen);

                        // Only on this effects path: a negative menuOrder keeps the hierarchy
                        // order, otherwise the rect moves to that sibling slot, e.g. 0 draws it
                        // behind later siblings.
                        if (menuOrder >= 0)
                        {
                            MenuRect.SetSiblingIndex(menuOrder);
                        }

						break; 
					}
				case MenuState.Close:
					{
						InvokeMenuState(MenuClosed);

						break; 
					}
				case MenuState.Disable:
					{
						InvokeMenuState(MenuDisable);

						break; 
					}
				}
				IsPlayingEffect = (effects.Count > 0 && haveWaitforEffectFinishSetTo1) ? true : false; 
			}
			this.MenuState = state;
		}


		/// <summary>
		/// Completion is reported only once no registered effect is still waiting.
		/// </summary>
		protected void EffectFinish(IMenuEffect effect)
		{
			foreach(EffectsInfo ei in effects)
			{
				if(ei.Effect == effect)
				{
					ei.WaitForEffectFinish = false;
				}
			}

			if(effects.Exists(e => e.WaitForEffectFinish))
				return;

			IsPlayingEffect = false;
			EffectFinishCallback();
		}

		protected void InvokeMenuState(UnityEvent unityEvent)
		{
			if(unityEvent != null)
			{
				unityEvent.Invoke();
			}
		}

		protected void EffectFinishCallback()
		{
			if(OnEffectFinish != null)
			{
				OnEffectFinish(this);
			}
		}

		protected class EffectsInfo
		{
			public IMenuEffect Effect;
			public bool WaitForEffectFinish;
		}
	}
	
}
