using System;
using System.Linq;
using UnityEngine;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.SpecialOffers;

namespace WelbeVel.IAP
{
	/// <summary>
	/// The catalogue: every product for sale and the special offers, kept as the asset
	/// Resources/IAPInfo.
	/// </summary>
	public class IAPInfo : ScriptableObject
	{
		/// <summary>
		/// While set, the store is not started and purchases are not reported to analytics.
		/// </summary>
		public bool TestMode;
		public bool ShowDebugLogs;
		/// <summary>
		/// The products; a product's index here is its payment id.
		/// </summary>
		public IAPProduct[] IAPProducts;
		public SpecialOfferBase[] SpecialOffers;

		/// <summary>
		/// The catalogue asset, or null when there is none.
		/// </summary>
		public static IAPInfo LoadIAPInfo()
		{
			return Resources.Load<IAPInfo>("IAPInfo");
		}

		/// <summary>
		/// The product with that ID, or null.
		/// </summary>
		public IAPProduct GetIAPProduct(string id)
		{
			return Array.Find(IAPProducts, p => p.ID == id);
		}

		/// <summary>
		/// The products of that ProductGroup, which count as bought together.
		/// </summary>
		public IAPProduct[] GetProductGroup(string groupName)
		{
			return Array.FindAll(IAPProducts, p => p.ProductGroup == groupName);
		}

		public T[] GetIAPProducts<T>() where T : IAPProduct
		{
			return IAPProducts.OfType<T>().ToArray();
		}

		/// <summary>
		/// The special offer with that ID, or null.
		/// </summary>
		public SpecialOfferBase GetSpecialOffer(string id)
		{
			return Array.Find(SpecialOffers, o => o.ID == id);
		}

		public T[] GetSpecialOffers<T>() where T : SpecialOfferBase
		{
			return SpecialOffers.OfType<T>().ToArray();
		}
	}
}
