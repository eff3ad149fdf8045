using UnityEngine;

/// <summary>
/// Finds descendants by name at any depth, where Transform.Find looks one level down.
/// </summary>
public static class TransformDeepChild
{
	/// <summary>
	/// The first descendant named name, checking the direct children before going deeper; null when there is none.
	/// </summary>
	public static Transform FindDeepChild(this Transform parent, string name)
	{
		foreach(Transform child in parent)
		{
			if(child.name == name)
			{
				return child;
			}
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
