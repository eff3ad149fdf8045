/*
 * Defines a product that, once bought, adds its Amount of hard currency to the player's account
 * and keeps a running total of all currency bought. As a special offer, it also supplies its
 * discount text.
 */
using System.Collections.Generic;
using BattleShip;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.SpecialOffers;
using WelbeVel.MiniGames.Treasury;
using UnityEngine;

namespace BattleShip.IAP
{
	public class IAPCurrencyProduct : DefaultProduct, ISpecialOffer
	{
		[Header("Money")]
		public int Amount;

		public TreasuryItemsData TreasuryItemsData;
		TreasureInfoSaveData curInfo;
		List<TreasureItem> curRewards;

		[Header("SpecialOffer")]
		public string DiscountUIText = string.Empty;

		/// <summary>
		/// The discount text shown on the offer's button.
		/// </summary>
		public string Discount { get { return DiscountUIText; } }

		public int FreeChestIndex = -1;
		protected override void ProductPurchase()
		{
			WelbeVel.Singleton<Account>.Instance.HardCurrency += Amount;
			// Example: a stored total of 100 and an Amount of 50 give 150.
			SecurePlayerPrefs.SetInt("PurchasedIAPCurrency", SecurePlayerPrefs.GetInt("PurchasedIAPCurrency", 0) + Amount);
		}
	}
}
