/*
 * Shows one info screen as an overlay through a two-state machine, and is itself a state that
 * InfoScreenManager can hold. Awake wraps the screen in a hide state and a show state; Show and
 * Hide switch between them, and Enter and Exit map to Show and Hide. Each time it is enabled, it
 * registers with the manager two frames later and then matches its own showing flag to the
 * manager's.
 */
using System;
using WelbeVel.InfoScreens.Api;
using WelbeVel.States.Api;
using WelbeVel.States.Impl.Unity;
using UnityEngine;
using System.Collections;
using WelbeVel.Analytics;


namespace WelbeVel.InfoScreens.Impl
{
	/// <summary>
	/// Use this to display an info screen as a small overlay on top of your normal screen.
	/// </summary>
	public class InfoOverlay : StateMachineBase, IShowable, IState {

		/// <summary>
		/// Please supply a ref to this. This will be the screen shown.
		/// </summary>
		public InfoScreen Screen;
        public string AnalyticsScreenID;
		/// <summary>
		/// 0 and 1 match the order in which Awake adds the hide and show states.
		/// </summary>
		public const int  HideValue = 0, 
		                  ShowValue = 1;
	    protected bool          _isShowing;
		protected IScreen       _screen;

		public bool IsShowing { get { return _isShowing; } }

	    protected virtual void Awake()
	    {
	        if (Screen == null)
	            throw new NullReferenceException("Screen");

	        _screen = Screen.GetComponent<IScreen>();

            var hideState = new HideState(_screen);
            var showState = new ShowState(_screen);

			AddState(hideState);
			AddState(showState);
		}

        protected virtual void OnEnable()
        {
            StartCoroutine("DelayCall");
        }

		protected virtual void OnDisable()
		{
			if (_isShowing)
				Hide();
		}

	    private IEnumerator DelayCall()
	    {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            DelayedCall();
	    }

        protected virtual void DelayedCall()
        {
            InfoScreenManager.Instance.SetCurrentState(this);
			// Example: if the manager is showing and this overlay is not, the overlay shows; when
			// both flags already agree, nothing changes.
			if (InfoScreenManager.Instance.IsShowing && !_isShowing)
				Show();
			else if (!InfoScreenManager.Instance.IsShowing && _isShowing)
				Hide();
        }

		public virtual void Hide()
		{
			_isShowing = false;
			SwitchState(HideValue);
		}
		public virtual void Show()
		{
			_isShowing = true;
			SwitchState(ShowValue);
			if (!string.IsNullOrEmpty(AnalyticsScreenID))
				AnalyticsManager.CreateScreen(AnalyticsScreenID);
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
    }
}
