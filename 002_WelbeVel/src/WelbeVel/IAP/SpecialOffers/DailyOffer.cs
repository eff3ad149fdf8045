using System;
using WelbeVel.IAP.Products;

namespace WelbeVel.IAP.SpecialOffers
{
	/// <summary>
	/// An offer that runs for a day: it ends at the next local midnight, when the next day's offer
	/// starts.
	/// </summary>
	public class DailyOffer : SpecialOfferBase
	{
		/// <summary>
		/// The ID of the product on offer.
		/// </summary>
		public string ProductId;

		protected DateTime endTime;

		public override IAPProduct GetProduct()
		{
			return IAPInfo.GetIAPProduct(ProductId);
		}

		public override void Initialize()
		{
			endTime = DateTime.Today.AddDays(1);
			NewOffer(true);
		}

		public override void Update()
		{
			if (DateTime.Now >= endTime)
				Initialize();
		}

		/// <summary>
		/// The local time the running offer ends.
		/// </summary>
		public DateTime GetEndTime()
		{
			return endTime;
		}
	}
}
