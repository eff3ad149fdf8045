using System;
using UnityEngine;

namespace WelbeVel.Utility
{
	/// <summary>
	/// A sprite set in the inspector, read through Value.
	/// </summary>
	[Serializable]
	public class SpriteReference
	{
		public Sprite Value;
	}
}
