using UnityEngine;

/// <summary>
/// Finds descendants by name at any depth, where Transform.Find looks one level down.
/// </summary>
public static class TransformDeepChild
{
	/// <summary>
	/// The first descendant that Transform.Find finds by name or path (such as "NewControls/Fire"),
	/// from the direct children before going deeper; null when there is none.
	/// </summary>
	public static Transform FindDeepChild(this Transform parent, string name)
	{
		Transform direct = parent.Find(name);
		if(direct != null)
		{
			return direct;
		}
		foreach(Transform child in parent)
		{
			Transform found = child.FindDeepChild(name);
			if(found != null)
			{
				return found;
			}
		}
		return null;
	}
}
