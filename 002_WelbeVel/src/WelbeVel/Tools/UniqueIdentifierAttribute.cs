using UnityEngine;

namespace WelbeVel.Tools
{
	/// <summary>
	/// Marks a string field that holds an id unique to its asset.
	/// </summary>
	public class UniqueIdentifierAttribute : PropertyAttribute
	{
	}
}
