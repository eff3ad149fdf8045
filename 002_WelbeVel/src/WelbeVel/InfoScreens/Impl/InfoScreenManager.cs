using WelbeVel.InfoScreens.Api;
using WelbeVel.States.Api;
using WelbeVel.States.Impl.Unity;



namespace WelbeVel.InfoScreens.Impl
{
	/// <summary>
	/// Manages a group of info screens. Only one can be diplayed at the time.
	/// </summary>
	public class InfoScreenManager : StateMachineBase, IShowable {

		private static InfoScreenManager _instance;
		protected bool _isShowing;

		public static InfoScreenManager Instance { get { return _instance; } }
		public bool IsShowing{ get { return _isShowing; } }

		protected virtual void Awake()
		{
			// A duplicate destroys itself and leaves the instance as it is.
			if (_instance != null)
			{
				Destroy(gameObject);
				return;
			}
			_instance = this;
		}

		public void Toggle()
		{
			if (!_isShowing)
				Show();
			else
				Hide();
		}
		public virtual void Show()
		{
			_isShowing = true;
			SwitchState(_currentState);
		}
		public virtual void Hide()
		{
			_isShowing = false;
			// Switching to null leaves the current state and hides it without forgetting which
			// overlay was registered.
			SwitchState((IState)null);
		}

		public virtual void SetCurrentState(IState state)
		{
			// Only stores the state; it takes effect on the next Show.
			_currentState = state;
		}
	}
}
