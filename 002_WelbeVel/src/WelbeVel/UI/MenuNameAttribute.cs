using UnityEngine;

namespace WelbeVel.UI
{
	/// <summary>
	/// Marks a string field that holds a MenuManager menu id.
	/// </summary>
	public class MenuNameAttribute : PropertyAttribute
	{
	}
}
