/*
 * Provides a product with local fallback title, price, description and sprite, and chooses per
 * field between these and the store's localized metadata. Metadata requested before a store
 * product is linked is answered at once from the local values, then answered again with store
 * metadata when Initialize runs.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Stores;

namespace WelbeVel.IAP.Products 
{
	[Serializable]
	public class LocalizationSettings 
	{
		/// <summary>
		/// Each flag set to true means the store's localized value is used once a store product is
		/// linked.
		/// </summary>
		public bool UseLocalizedTitel = true;
		public bool UseLocalizedPrice = true;
		public bool UseLocalizedDescription = true;
	}
	public class DefaultProduct : IAPProduct 
	{
		[Header("Product Info")]
		public bool ShowUI;
		public string Titel;
		public float Price;
		public Sprite Sprite;

		[TextArea(5,5)]
		public string Description;

		protected System.Action<ProductMetadata> metadataCallBack;
		[SerializeField]
		protected LocalizationSettings localisationSettings = new LocalizationSettings();
		public LocalizationSettings LocalisationSettings
		{
			get
			{
				return localisationSettings;
			}
		}

		public override void GetProductMetadata(System.Action<ProductMetadata> callback)
		{
			if (product != null)
			{
				string isoCurrencyCode = product.metadata.isoCurrencyCode;
				string productDescription = localisationSettings.UseLocalizedDescription == false ? Description : product.metadata.localizedDescription;
				decimal productPrice = localisationSettings.UseLocalizedPrice == false ? (decimal)Price : product.metadata.localizedPrice;
				// With localized price turned off, a Price of 1.99 yields the string "€ 1.99".
				string productPriceString = localisationSettings.UseLocalizedPrice == false ? "€ " + Price : product.metadata.localizedPriceString;
				string productTitle = localisationSettings.UseLocalizedTitel == false ? Titel : product.metadata.localizedTitle;
	
				callback(new ProductMetadata(productPriceString, 
					productTitle, 
					productDescription, 
					isoCurrencyCode, 
					productPrice));
			}
			else
			{
				// Queued so that Initialize can resend real store metadata; RemoveProductMetadata
				// unsubscribes it.
				metadataCallBack += callback;
				callback(new ProductMetadata(Price.ToString(),Titel,Description,string.Empty,(decimal)Price));

			}
		}

		public void RemoveProductMetadata(System.Action<ProductMetadata> callback)
		{
			metadataCallBack = metadataCallBack - callback;
		}

		public override void Initialize()
		{
			base.Initialize();

			if(metadataCallBack!=null)
			{
				// Passes the raw store metadata, without applying the localisation settings.
				metadataCallBack(product.metadata);
			}
            Adunion4Unity.Instance.plusLog("Product Title== " + Titel + " Price== " + Price);
		}
		protected override void ProductPurchase()
		{
		
		}
	}
}
