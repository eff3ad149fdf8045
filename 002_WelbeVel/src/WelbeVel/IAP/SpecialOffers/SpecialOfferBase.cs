using System;
using UnityEngine;
using WelbeVel.IAP.Products;

namespace WelbeVel.IAP.SpecialOffers
{
	/// <summary>
	/// A special offer in the catalogue: which product is on offer and whether the offer runs.
	/// IAPManager gives it the catalogue, initializes it and updates it every frame.
	/// </summary>
	public abstract class SpecialOfferBase : ScriptableObject
	{
		/// <summary>
		/// The id that offer buttons name the offer by.
		/// </summary>
		public string ID;

		/// <summary>
		/// Raised with the offer and whether it runs, when an offer starts or ends.
		/// </summary>
		public event Action<SpecialOfferBase, bool> OnNewOffer;

		/// <summary>
		/// The catalogue the offer's product is taken from.
		/// </summary>
		public IAPInfo IAPInfo { get; set; }

		/// <summary>
		/// Whether the offer runs now.
		/// </summary>
		public bool IsSpecialOffer { get; protected set; }

		/// <summary>
		/// The product on offer.
		/// </summary>
		public abstract IAPProduct GetProduct();

		/// <summary>
		/// Starts the offer, once IAPInfo is given.
		/// </summary>
		public virtual void Initialize()
		{
		}

		/// <summary>
		/// Called every frame.
		/// </summary>
		public virtual void Update()
		{
		}

		protected void NewOffer(bool isSpecialOffer)
		{
			IsSpecialOffer = isSpecialOffer;
			if (OnNewOffer != null)
				OnNewOffer(this, isSpecialOffer);
		}
	}
}
