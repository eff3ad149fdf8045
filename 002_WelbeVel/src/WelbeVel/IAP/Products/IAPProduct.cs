/*
 * Base for every store product asset: it holds the product's IDs, per-store platform IDs, product
 * type and runtime store link, and tracks whether the product was bought. OnProductPurchase runs
 * the subclass's grant step and then records the purchase, so callers get both, in that order.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace WelbeVel.IAP.Products
{
	[Serializable]
	public abstract class IAPProduct : ScriptableObject, IProduct
	{
		[Header("Product")]
		[SerializeField]
		protected string ProductId;
		[SerializeField]
		protected string productGroup;

		[Header("PlatformID")]
		public string GlobalPlatformId;
		public PlatformId [] platformIds;

		[Header("Product Type")]
		public UnityEngine.Purchasing.ProductType productType;

		/// <summary>
		/// Set at runtime when the store finishes initializing; until then, IsPurchased relies on
		/// saved prefs alone.
		/// </summary>
		[NonSerialized]
		public Product product;

		public string ID
		{
			get
			{ 
				return ProductId; 
			} 

			set
			{
				ProductId = value;
			}
				
		}

		public string ProductGroup
		{
			get
			{
				return productGroup;
			}

			set
			{
				productGroup = value;
			}
		}

		public virtual bool IsPurchased 
		{
			get
			{						
				if (product != null && productType!=ProductType.Consumable && product.hasReceipt)
				{
					return true;
				}

				// Products in a group share one flag, so buying any member of the group marks
				// every member as purchased.
				if (ProductGroup == string.Empty)
				{
					return PlayerPrefs.GetInt("IAPProduct_" + ProductId, 0) == 1;
				}
				else
				{
					return PlayerPrefs.GetInt("IAPProduct_" + ProductGroup, 0) == 1;
				}
			}

			set
			{
				if (ProductGroup == string.Empty)
				{
					PlayerPrefs.SetInt("IAPProduct_" + ProductId, value == true ? 1 : 0);
				}
				else
				{
					PlayerPrefs.SetInt("IAPProduct_" + ProductGroup, value == true ? 1 : 0);
				}
			}
		}

		public void OnProductPurchase()
		{
			ProductPurchase();
			IsPurchased = true;
		}

		protected abstract void ProductPurchase();

		public virtual void GetProductMetadata(System.Action<ProductMetadata> callback)
		{
		}

		public void OnFailPurchaseProductEvent(string errorMessage)
		{
			FailPurchaseProductEvent(errorMessage);
		}
			
		public virtual void Initialize()
		{

		}

		protected virtual void FailPurchaseProductEvent(string errorMessage)
		{
			
		}
	}
}
