/*
 * State whose Enter hides its current screen when one is set; SetScreen can retarget it later.
 */
using WelbeVel.InfoScreens.Api;
using WelbeVel.States.Impl;



public class HideState : StateBase {
		
		private IScreen _screen;

		public HideState(IScreen screen)
		{
			SetScreen(screen);
		}

		public void SetScreen(IScreen screen)
		{
			_screen = screen;
		}

		public override void Enter ()
		{
			if(_screen != null)
				_screen.Hide();
		}
	}
