using System;

namespace WelbeVel.IAP
{
	/// <summary>
	/// A product's id in the store of one platform.
	/// </summary>
	[Serializable]
	public class PlatformId
	{
		public Platform Platform;
		public string Id;
	}
}
