using System;

namespace WelbeVel.UI
{
	/// <summary>
	/// An effect played by a MenuInfo when its menu opens, closes or is disabled.
	/// </summary>
	public interface IMenuEffect
	{
		bool WaitforEffectToFinish { get; }
		event Action<IMenuEffect> OnEffectFinish;
		void MenuOpen();
		void MenuClose();
		void MenuDisable();
	}
}
