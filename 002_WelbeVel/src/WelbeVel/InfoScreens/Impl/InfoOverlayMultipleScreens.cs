/*
 * Runs an overlay that pages through several info screens with a four-state machine, and registers
 * itself as a state of InfoScreenManager. Two states hide and show the overlay screen; the other
 * two are retargeted to whichever screen _index selects. Next and Prev move the index within
 * bounds and switch screens, while Show always restarts at the first screen.
 */
using WelbeVel.InfoScreens.Api;
using WelbeVel.States.Api;
using WelbeVel.States.Impl.Unity;
using UnityEngine;



namespace WelbeVel.InfoScreens.Impl
{
	/// <summary>
	/// Use this to display an info screen as a small overlay on top of your normal screen.
	/// </summary>
	public class InfoOverlayMultipleScreens : StateMachineBase, IShowable, IState, INext, IPrev {

		/// <summary>
		/// Please supply a ref to this. This will be the screen shown.
		/// </summary>
		public InfoScreen   OverlayScreen;
		public InfoScreen[] Screens;
		/// <summary>
		/// These are the positions of the states added in Awake: overlay hide, overlay show, then
		/// the screen hide and screen show states.
		/// </summary>
		public const int   HideOverlay = 0,
		                   ShowOverlay = 1,
						   HideScreen  = 2, 
						   ShowScreen  = 3;
		protected int    _index;
		protected bool   _isShowing;
		protected IScreen[]	_screens;
		protected IScreen _currentScreen;
		protected IScreen _overlayScreen;
		protected HideState _hideState;
		protected ShowState _showState;

		public bool IsShowing { get { return _isShowing; } }

		protected virtual void Awake()
		{
			if (OverlayScreen == null)
				throw new System.NullReferenceException("OverlayScreen");
			_overlayScreen = OverlayScreen.GetComponent<IScreen>();

			if(Screens == null)
				throw new System.NullReferenceException("Screens");
			if(Screens.Length == 0)
				throw new System.IndexOutOfRangeException("Screens");

			// A null entry, or one without an IScreen, stays null here; the hide and show states
			// then skip it.
			_screens = new IScreen[Screens.Length];
			for(var i = 0; i < Screens.Length; i++)
			{
				var screenInfo = Screens[i];
				if(screenInfo != null)
				{
					var screen = screenInfo.GetComponent<IScreen>();
					if(screen != null)
					{
						_screens[i] = screen;
					}
				}
			}

			var hideState = new HideState(_overlayScreen);
			var showState = new ShowState(_overlayScreen);

			// _index is still 0, so both screen states start on the first screen.
			_hideState = new HideState(_screens[_index]);
			_showState = new ShowState(_screens[_index]);

			AddState(hideState);
			AddState(showState);
			AddState(_hideState);
			AddState(_showState);
		}

        protected virtual void OnEnable()
		{
			Invoke("DelayedCall", 0.5f);
		}
		
		protected void DelayedCall()
		{
			InfoScreenManager.Instance.SetCurrentState(this);
		}

		protected void KeepInBounds()
		{
			// Example with three screens: Next from index 2 gives 3, which is clamped back to 2,
			// so the same screen is hidden and shown again.
			_index = Mathf.Clamp(_index, 0, Screens.Length-1);
		}

		protected void SwitchScreen()
		{
			// Hides while the hide state still points at the old screen, before both states are
			// retargeted.
			SwitchState(HideScreen);
			_currentScreen = _screens[_index];
			
			_hideState.SetScreen(_currentScreen);
			_showState.SetScreen(_currentScreen);

			SwitchState(ShowScreen);
		}

		public virtual void Hide()
		{
			_isShowing = false;

			SwitchState(_hideState);
			SwitchState(HideOverlay);
		}

		public virtual void Show()
		{
			_isShowing = true;

			_index = 0;
			SwitchScreen();
			SwitchState(ShowOverlay);
			SwitchState(_showState);
		}

		public virtual void Enter()
		{
			Show();	
		}
		public virtual void Execute()
		{
		}
		public virtual void Exit()
		{
			Hide();
		}
		public virtual void Next()
		{
			_index ++;
			KeepInBounds();
			SwitchScreen();
		}

		public virtual void Prev()
		{
			_index --;
			KeepInBounds();
			SwitchScreen();
		}
	}
}
