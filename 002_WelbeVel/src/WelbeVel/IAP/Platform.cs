namespace WelbeVel.IAP
{
	/// <summary>
	/// The stores a product id can be given for.
	/// </summary>
	public enum Platform
	{
		Iphone,
		Android,
		WindowsPhone
	}
}
