namespace WelbeVel.IAP.Products
{
	/// <summary>
	/// Marks a product that can be sold.
	/// </summary>
	public interface IProduct
	{
	}
}
