using UnityEngine;
using WelbeVel.Serialize;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The rules of the shared data that the jobs rest on: the wallet, the saved specials and the saved ship stats.
	/// </summary>
	public class DataTests
	{
		[Fact]
		public void PurchaseItem_RefusesWithoutFundsAndSpendsOtherwise()
		{
			Game.Start();
			Account account = Account.Instance;
			account.SoftCurrency = 100;

			Assert.False(account.PurchaseItem(150, CurrencyType.SoftCurrency));
			Assert.False(account.PurchaseItem(1, CurrencyType.HardCurrency));
			Assert.Equal(100, account.SoftCurrency);

			Assert.True(account.PurchaseItem(60, CurrencyType.SoftCurrency));
			Assert.Equal(40, account.SoftCurrency);
			Assert.Equal(0, account.HardCurrency);
		}

		[Fact]
		public void Specials_AreLoadedBackAsSaved_AndNotSavedWhileIgnoreSave()
		{
			Game.Start();
			Account.Instance.SpecialPowerAmounts[SpecialType.Repair] = 3;
			Account.Instance.Save();
			Account.Instance.IgnoreSave = true;
			Account.Instance.SpecialPowerAmounts[SpecialType.Repair] = 9;
			Account.Instance.Save();

			// The next start of the app: a new account loads what was saved.
			Object.Destroy(Account.Instance.gameObject);
			EngineLoop.RunFrame(0.1f);
			new GameObject("Account").AddComponent<Account>();

			Assert.Equal(3, Account.Instance.SpecialPowerAmounts[SpecialType.Repair]);
			Assert.Equal(0, Account.Instance.SpecialPowerAmounts[SpecialType.Torpedo]);
		}

		[Fact]
		public void ShipStats_SavedAsXml_ShowUnlockedToTheAdBridge()
		{
			Game.Start();
			ShipStats stats = new ShipStats { Unlocked = true, FlagId = "UK" };
			stats.Upgrades.Add(new ShipStats.Upgrade { SlotType = UpgradeSlotType.Armor, Level = 2 });
			SecurePlayerPrefs.SetString("T90_Stats", SerializeToString.XmlSerializeToString(stats));

			// A player who owns the T90 has watched at least three free-tank videos.
			Adunion4Unity.Instance.showFreeTankIcon();
			Assert.Equal(3, PlayerPrefs.GetInt("ADS_COUNT", 0));

			ShipStats loaded = SerializeToString.XmlDeserializeFromString<ShipStats>(SecurePlayerPrefs.GetString("T90_Stats"));
			Assert.Equal(2, loaded.GetUpgrade(UpgradeSlotType.Armor).Level);
			Assert.Equal("UK", loaded.FlagId);
		}
	}
}
