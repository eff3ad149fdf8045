using System.Collections.Generic;
using BattleShip;
using WelbeVel.IAP.Products;
using WelbeVel.MiniGames.Treasury;
using UnityEngine;

namespace BattleShip.IAP
{
	public class IAPCurrencyProduct : DefaultProduct
	{
		[Header("Money")]
		public int Amount;

		public TreasuryItemsData TreasuryItemsData;
		TreasureInfoSaveData curInfo;
		List<TreasureItem> curRewards;

		[Header("SpecialOffer")]
		public string DiscountUIText = string.Empty;

		public int FreeChestIndex = -1;
		protected override void ProductPurchase()
		{
			WelbeVel.Singleton<Account>.Instance.HardCurrency += Amount;
			SecurePlayerPrefs.SetInt("PurchasedIAPCurrency", SecurePlayerPrefs.GetInt("PurchasedIAPCurrency", 0) + Amount);
		}
	}
}
