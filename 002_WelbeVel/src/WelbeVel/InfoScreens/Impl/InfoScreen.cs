using UnityEngine;
using WelbeVel.InfoScreens.Api;



namespace WelbeVel.InfoScreens.Impl
{
	/// <summary>
	/// Use this attached to the screen you want to display when using the straight out way.
	/// </summary>
	public class InfoScreen : MonoBehaviour, IScreen {

		protected bool _isShowing;

		public bool IsShowing { get { return _isShowing; } }

		public virtual void Hide()
		{
			_isShowing = false;
			gameObject.SetActive(false);
		}

		public virtual void Show()
		{
			_isShowing = true;
			gameObject.SetActive(true);
		}
	}
}
