using System.Globalization;
using UnityEngine;

namespace WelbeVel.Utility
{
	/// <summary>
	/// Small helpers shared by the game's scripts.
	/// </summary>
	public static class UtilityFunctions
	{
		/// <summary>
		/// The amount with thousands separators, for example 12500 gives "12,500".
		/// </summary>
		public static string ConvertToMoney(this int amount)
		{
			return amount.ToString("#,0", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Puts the object and all its children on layer; children on ignoreLayer keep theirs (-1 ignores none).
		/// </summary>
		public static void SetLayerRecursively(this GameObject go, int layer, int ignoreLayer = -1)
		{
			if(go.layer != ignoreLayer)
			{
				go.layer = layer;
			}
			foreach(Transform child in go.transform)
			{
				SetLayerRecursively(child.gameObject, layer, ignoreLayer);
			}
		}

		/// <summary>
		/// Places the rect on its parent's origin with no rotation and unit scale, as after being parented.
		/// </summary>
		public static void ResetLocalRectTransform(this RectTransform rectTransform)
		{
			rectTransform.localPosition = Vector3.zero;
			rectTransform.localRotation = Quaternion.identity;
			rectTransform.localScale = Vector3.one;
		}
	}
}
