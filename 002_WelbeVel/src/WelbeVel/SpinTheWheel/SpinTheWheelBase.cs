using UnityEngine;

namespace WelbeVel.SpinTheWheel
{
	/// <summary>
	/// A prize wheel with the spins the player has left on it.
	/// </summary>
	public abstract class SpinTheWheelBase : MonoBehaviour
	{
		/// <summary>
		/// How the wheel turns over the time of a spin.
		/// </summary>
		public AnimationCurve SpinCurve;

		/// <summary>
		/// The highlights shown on the wheel's items.
		/// </summary>
		public GameObject[] ItemEffects;

		/// <summary>
		/// Spins left on this wheel.
		/// </summary>
		public int SpinCount;

		/// <summary>
		/// Hides every item's highlight.
		/// </summary>
		public void ResetAllItemEffects()
		{
			foreach (GameObject effect in ItemEffects)
			{
				effect.SetActive(false);
			}
		}
	}
}
