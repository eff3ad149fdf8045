using System;

namespace WelbeVel.Tools
{
	/// <summary>
	/// A range of whole numbers set in the inspector.
	/// </summary>
	[Serializable]
	public class MinMaxInt
	{
		public int Min;
		public int Max;
	}
}
