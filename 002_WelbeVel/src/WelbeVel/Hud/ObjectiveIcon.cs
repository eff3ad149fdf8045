using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Hud
{
	/// <summary>
	/// Marks a world objective: while enabled, HudObjective keeps its UI icon on screen with an
	/// arrow at the edge and the distance.
	/// </summary>
	public class ObjectiveIcon : MonoBehaviour
	{
		/// <summary>
		/// The marker on the HUD; HudObjective takes it under itself.
		/// </summary>
		public RectTransform UIIcon;
		public RectTransform Arrow;
		public Text DistanceText;
		/// <summary>
		/// How far from the marker the distance text sits, on the side the alignment names.
		/// </summary>
		public float TextDistance = 40f;
		/// <summary>
		/// Kept from the screen edges on top of HudObjective's Offset, in canvas units.
		/// </summary>
		public Vector2 ScreenOffset;

		protected virtual void OnEnable()
		{
			HudObjective.Instance.RegisterIcon(this);
		}

		protected virtual void OnDisable()
		{
			// A restart unloads the HUD's scene before the mission's, and its icons with it.
			if (HudObjective.Instance == null)
			{
				return;
			}
			HudObjective.Instance.RemoveIcon(this);
		}

		public void SetArrowActive(bool active)
		{
			Arrow.gameObject.SetActive(active);
		}

		public void SetArrowRotation(float rotation)
		{
			Arrow.localRotation = Quaternion.Euler(0, 0, rotation);
		}

		public void SetTextAlignment(Alignment alignment)
		{
			Vector2 side = Vector2.zero;
			switch (alignment)
			{
				case Alignment.Top: side = Vector2.up; break;
				case Alignment.Bottem: side = Vector2.down; break;
				case Alignment.Left: side = Vector2.left; break;
				case Alignment.Right: side = Vector2.right; break;
			}
			DistanceText.rectTransform.anchoredPosition = side * TextDistance;
		}

		/// <summary>
		/// Shows the distance in whole units, e.g. "125M".
		/// </summary>
		public void SetUnit(string unit, float distance)
		{
			DistanceText.text = Mathf.RoundToInt(distance) + unit;
		}
	}
}
