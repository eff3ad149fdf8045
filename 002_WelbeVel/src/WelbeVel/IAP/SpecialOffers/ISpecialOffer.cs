namespace WelbeVel.IAP.SpecialOffers
{
	/// <summary>
	/// A product sold as a special offer, with the discount text shown on its button.
	/// </summary>
	public interface ISpecialOffer
	{
		string Discount { get; }
	}
}
