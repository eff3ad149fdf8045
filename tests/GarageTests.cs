/*
 * Drives the example's "GUI" scene with simulated clicks, touches and engine frames, then checks
 * the wallet, the saved ship stats and what the garage shows. Each test begins with Game.Start,
 * which resets the engine and loads the scene, and then sets its own balances. The helpers find UI
 * objects by name, and a click fails the test at once when no active object of that name exists.
 * The garage is reached through the "Shop" ItemSelect instance, so its current item follows the
 * browsing. Purchases are checked both on Account and in the XML that SecurePlayerPrefs holds
 * under keys such as "T90_Stats" and "UnlockedFlags". Video rewards come from touches at the
 * screen points where the ad SDK draws its icons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Garage;
using WelbeVel.UI;
using WelbeVel.DailyReward;
using WelbeVel.Utility;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The garage, the customisation menus, the commanders and the wallet counters
	/// with their fly-in icons, as the example's "GUI" scene joins them.
	/// </summary>
	public class GarageTests
	{
		/// <summary>
		/// Looked up on every access, so after "GUI" is reloaded it returns the "Shop" instance
		/// registered at that moment. The cast assumes that selector is a GarageMenu.
		/// </summary>
		static GarageMenu Garage
		{
			get { return (GarageMenu)ItemSelect<GaragePlayer>.GetInstance("Shop"); }
		}

		/// <summary>
		/// Starts the game as a player who has seen this session's daily rewards popup.
		/// </summary>
		static void Start()
		{
			Game.Start();
		}

		/// <summary>
		/// Program.Click reports whether it found an active object of that name, so a missing
		/// button stops the test at this click and not at a later assertion.
		/// </summary>
		static void Click(string name)
		{
			Assert.True(Example.Program.Click(name), "no active " + name);
		}

		/// <summary>
		/// Clicks a button of a slot of a customisation menu (the slots are copies of one prefab).
		/// </summary>
		static void ClickSlot(string menu, int slot, string button)
		{
			// Slots are the children of "<menu>Slots" in index order. For example,
			// ClickSlot("Flags", 2, "SkinImage") takes the third child of "FlagsSlots" and then
			// its "SkinImage" child.
			GameObject target = GameObject.Find(menu + "Slots").transform.GetChild(slot).Find(button).gameObject;
			// The click goes straight to the object through the event system with no raycast. One
			// 30 fps frame follows so the menu can handle it.
			ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
			EngineLoop.RunFrame(1f / 30f);
		}

		/// <summary>
		/// Browses the garage to the tank of that ID.
		/// </summary>
		static void ShowShip(string id)
		{
			// Each click moves forward one tank, so the number of clicks depends on where the tank
			// sits in the list. The ID must be one that the garage holds.
			while(Garage.CurrentItem.ShipID != id)
			{
				Click("NextShipButton");
			}
		}

		static Texture HullTexture()
		{
			// Takes the first MeshRenderer under the current tank. The tests compare its main
			// texture by name as the hull skin.
			return Garage.CurrentItem.GetComponentInChildren<MeshRenderer>().material.mainTexture;
		}

		static Texture FlagTexture()
		{
			// The flag's texture sits on the SkinnedMeshRenderer of the object that carries the
			// Flag component, not on the hull renderer.
			return Garage.CurrentItem.GetComponentInChildren<Flag>().GetComponent<SkinnedMeshRenderer>().material.mainTexture;
		}

		static string Text(string name)
		{
			return GameObject.Find(name).GetComponent<Text>().text;
		}

		/// <summary>
		/// A finger put on the screen at that point and lifted; a video it starts is watched.
		/// </summary>
		static void Touch(Vector2 point)
		{
			// The touch stays Began for one frame and then Ended. The following 0.2 s of frames
			// let the ad bridge react and deliver the reward.
			Input.SetTouch(0, point, TouchPhase.Began);
			EngineLoop.RunFrame(1f / 30f);
			Input.SetTouch(0, point, TouchPhase.Ended);
			EngineLoop.Run(0.2f);
		}

		/// <summary>
		/// 6000 cash less the T90's price leaves 1000, which puts the cash price at 5000. Browsing
		/// alone already moves Account.CurrentShipIndex to the shown tank. Buying marks it unlocked
		/// in "T90_Stats" and removes the buy button.
		/// </summary>
		[Fact]
		public void BrowseBuyAndSelectAShip()
		{
			Start();
			Account.Instance.SoftCurrency = 6000;

			Click("GarageButton");
			ShowShip("T90");
			Assert.Equal("T-90", Text("ShipName"));
			Assert.Equal(Garage.CurrentItemIndex, Account.Instance.CurrentShipIndex);
			Click("BuyShipCashButton");

			Assert.True(Garage.CurrentItem.ShipStats.Unlocked);
			Assert.Contains("<Unlocked>true</Unlocked>", SecurePlayerPrefs.GetString("T90_Stats", ""));
			Assert.Equal(1000, Account.Instance.SoftCurrency);
			Assert.Null(GameObject.Find("BuyShipCashButton"));
		}

		/// <summary>
		/// On opening, the garage shows the database's first tank, already unlocked and without a
		/// buy button. The next tank is locked.
		/// </summary>
		[Fact]
		public void ANewPlayerOwnsTheShipTheyStartWith()
		{
			Start();
			Click("GarageButton");

			Assert.Equal(Database.Instance.Tanks[0].ID, Garage.CurrentItem.ShipID);
			Assert.True(Garage.CurrentItem.ShipStats.Unlocked);
			Assert.Null(GameObject.Find("BuyShipCashButton"));
			Click("NextShipButton");
			Assert.False(Garage.CurrentItem.ShipStats.Unlocked);
		}

		/// <summary>
		/// Start loads "GUI" once and the loop loads it twice more, three loads in all. The tab is
		/// absent after the first load. After the third, its checkout button opens the garage on
		/// the affordable T90 and closes the tab.
		/// </summary>
		[Fact]
		public void UnlockReminderShowsTheAffordableTankEveryThirdLoad()
		{
			Start();
			Account.Instance.SoftCurrency = 6000;
			Assert.Null(GameObject.Find("UnlockMessageTab"));
			for(int i = 0; i < 2; i++)
			{
				SceneManager.LoadScene("GUI");
				EngineLoop.Run(1f);
			}

			Click("UnlockCheckoutButton");
			Assert.Null(GameObject.Find("UnlockMessageTab"));
			Assert.Equal("T90", Garage.CurrentItem.ShipID);
		}

		/// <summary>
		/// Clicking the slot image previews the skin on the hull before it is bought. The price
		/// label reads 20, and buying takes all 20 hard currency. The skin stays on the hull after
		/// the menu closes and is saved in "Sherman_Stats".
		/// </summary>
		[Fact]
		public void PreviewBuyAndEquipASkin()
		{
			Start();
			Account.Instance.HardCurrency = 20;
			Click("GarageButton");
			ShowShip("Sherman");
			Click("SkinsButton");

			ClickSlot("Skins", 2, "SkinImage");
			Assert.Equal("DesertSkin", HullTexture().name);
			Assert.Equal("20", Text("SkinsBuyButtonPrice"));
			Click("SkinsBuyButton");
			Click("SkinsBackButton");

			Assert.Equal(0, Account.Instance.HardCurrency);
			Assert.Equal("Desert", Garage.CurrentItem.ShipStats.SkinId);
			Assert.Contains("<SkinId>Desert</SkinId>", SecurePlayerPrefs.GetString("Sherman_Stats", ""));
			Assert.Equal("DesertSkin", HullTexture().name);
		}

		/// <summary>
		/// Commander buttons are named by database index, e.g. "Commander3GoldButton" for index 3.
		/// The 30 gold pays exactly for the Veteran.
		/// </summary>
		[Fact]
		public void BuyAndSelectACommander()
		{
			Start();
			Account.Instance.HardCurrency = 30;
			int veteran = Database.Instance.Commanders.FindIndex(c => c.Name == "Veteran");
			Click("CommandersButton");

			Click("Commander" + veteran + "GoldButton");
			Assert.True(Account.Instance.ContainsCommandor(veteran));
			Assert.Equal(0, Account.Instance.HardCurrency);
			Click("Commander" + veteran + "SelectButton");
			Click("CommandersBackButton");

			Assert.Equal(veteran, Account.Instance.CurrentCommandorIndex);
			Assert.Equal("Veteran", Text("CurrentCommanderName"));
		}

		/// <summary>
		/// The counter text uses the ConvertToMoney format. The 25 gold arrives through fly-in
		/// icons sent 0.1 s apart, so after 0.5 s only part of it has been credited (1 to 24).
		/// After 3 more seconds the full 25 is credited and shown.
		/// </summary>
		[Fact]
		public void CountersFollowTheWalletAndIconsAddWhatTheyCarry()
		{
			Start();
			Account.Instance.SoftCurrency = 1500;
			Assert.Equal((1500).ConvertToMoney(), Text("CashCounter"));

			Vector3 start = GameObject.Find("GoldCounter").transform.position + new Vector3(-3, -4, 0);
			FeedBackManager.spawnFeedback(new FeedBackInfo().setType(FeedBackInfo.FeedBackType.Gold).setStartPosition(start)
				.setSpeed(40).setAmount(25).setLimitFeedback(true).setLimitAmount(10).setTimeBetweenDeploy(0.1f));
			EngineLoop.Run(0.5f);
			Assert.InRange(Account.Instance.HardCurrency, 1, 24);
			EngineLoop.Run(3f);

			Assert.Equal(25, Account.Instance.HardCurrency);
			Assert.Equal("25", Text("GoldCounter"));
		}
		/// <summary>
		/// Each balance is one short of a price the other tests pay: 4999 against the T90's 5000
		/// cash, and 19 against the skin's 20 gold. Every refused purchase leaves the balances, the
		/// unlocked-item keys and the equipped skin unchanged.
		/// </summary>
		[Fact]
		public void PurchasesAreRefusedWithoutFunds()
		{
			Start();
			Account.Instance.SoftCurrency = 4999;
			Account.Instance.HardCurrency = 19;
			int general = Database.Instance.Commanders.FindIndex(c => c.Name == "General");
			Click("CommandersButton");
			Click("Commander" + general + "CashButton");
			Click("Commander" + general + "GoldButton");
			Assert.False(Account.Instance.ContainsCommandor(general));
			Click("CommandersBackButton");

			Click("GarageButton");
			ShowShip("T90");
			Click("BuyShipCashButton");
			Click("BuyShipGoldButton");
			Assert.False(Garage.CurrentItem.ShipStats.Unlocked);
			foreach(string menu in new[] { "Skins", "Flags", "Weapons" })
			{
				Click(menu + "Button");
				ClickSlot(menu, 1, "SkinImage");
				Click(menu + "BuyButton");
				Click(menu + "BackButton");
			}

			Assert.Equal(4999, Account.Instance.SoftCurrency);
			Assert.Equal(19, Account.Instance.HardCurrency);
			Assert.Equal("", SecurePlayerPrefs.GetString("UnlockedSkins", "") + SecurePlayerPrefs.GetString("UnlockedFlags", "") + SecurePlayerPrefs.GetString("UnlockedWeapons", ""));
			Assert.Equal("Default", Garage.CurrentItem.ShipStats.SkinId);
		}

		/// <summary>
		/// The 8000 cash and 110 gold are spent to exactly zero on the T90, one skin, two flags and
		/// one weapon. After a reload, the garage is back on the T90 with the same skin, flag and
		/// weapon, all read from the saved stats.
		/// </summary>
		[Fact]
		public void BoughtAndEquippedItemsAreSavedAndShownAfterAReload()
		{
			Start();
			Account.Instance.SoftCurrency = 8000;
			Account.Instance.HardCurrency = 110;
			Click("GarageButton");
			ShowShip("T90");
			Click("BuyShipGoldButton");
			Click("SkinsButton");
			ClickSlot("Skins", 1, "SkinImage");
			Click("SkinsBuyButton");
			Click("SkinsBackButton");
			Click("FlagsButton");
			ClickSlot("Flags", 0, "SkinImage");
			Click("FlagsBuyButton");
			ClickSlot("Flags", 1, "SkinImage");
			Click("FlagsBuyButton");
			// An owned flag equipped while another is previewed goes up at once.
			ClickSlot("Flags", 2, "SkinImage");
			ClickSlot("Flags", 0, "EquipButton");
			Assert.Equal("USAFlag", FlagTexture().name);
			Click("FlagsBackButton");
			Click("WeaponsButton");
			ClickSlot("Weapons", 1, "SkinImage");
			Click("WeaponsBuyButton");
			Click("WeaponsBackButton");
			Click("ShopBackButton");
			// Leaving the shop shows the equipped weapon's icon on the main screen.
			Assert.Equal("MortarIcon", GameObject.Find("CurrentWeaponIcon").GetComponent<Image>().sprite.name);

			SceneManager.LoadScene("GUI");
			EngineLoop.Run(1f);

			Assert.Equal("T90", Garage.CurrentItem.ShipID);
			Assert.True(Garage.CurrentItem.ShipStats.Unlocked);
			Assert.Equal("DigitalSkin", HullTexture().name);
			Assert.Equal("USAFlag", FlagTexture().name);
			Assert.Equal("Mortar", Garage.CurrentItem.ShipStats.SpecialGunId);
			Assert.Equal(0, Account.Instance.SoftCurrency);
			Assert.Equal(0, Account.Instance.HardCurrency);
		}

		/// <summary>
		/// The watched video grants the previewed flag without spending gold. The flag is equipped
		/// and listed in "UnlockedFlags", and the balance stays 0.
		/// </summary>
		[Fact]
		public void AWatchedVideoUnlocksAndEquipsThePreviewedFlag()
		{
			Start();
			Click("GarageButton");
			ShowShip("Sherman");
			Click("FlagsButton");
			ClickSlot("Flags", 2, "SkinImage");
			Assert.Equal("JapanFlag", FlagTexture().name);

			// The player taps the video icon that the ad SDK shows at the bottom right.
			Touch(new Vector2(1130, 150));

			Assert.Equal("Japan", Garage.CurrentItem.ShipStats.FlagId);
			Assert.Contains("<string>Japan</string>", SecurePlayerPrefs.GetString("UnlockedFlags", ""));
			Assert.Equal(0, Account.Instance.HardCurrency);
		}

		/// <summary>
		/// The plain PlayerPrefs key "Cannon2" counts the videos still needed and starts at 3. Each
		/// touch on the icon lowers it by one. At 0 the Mortar is unlocked and equipped.
		/// </summary>
		[Fact]
		public void TouchesOnTheCannonIconCountDownItsVideosAndUnlockTheWeapon()
		{
			Start();
			Click("GarageButton");
			Click("WeaponsButton");
			ClickSlot("Weapons", 1, "SkinImage");

			// The ad SDK shows the icon at the bottom right; a touch beside it does nothing.
			Touch(new Vector2(640, 360));
			Assert.Equal(3, PlayerPrefs.GetInt("Cannon2", 3));
			Touch(new Vector2(1155, 100));
			Assert.Equal(2, PlayerPrefs.GetInt("Cannon2", 3));
			Touch(new Vector2(1155, 100));
			Touch(new Vector2(1155, 100));

			Assert.Equal(0, PlayerPrefs.GetInt("Cannon2", 3));
			Assert.Contains("<string>Mortar</string>", SecurePlayerPrefs.GetString("UnlockedWeapons", ""));
			Assert.Equal("Mortar", Garage.CurrentItem.ShipStats.SpecialGunId);
		}

		/// <summary>
		/// The skin video is counted under "ADS_COUNT_SKIN" and rewards only the skin menu. The
		/// flag previewed earlier stays "Default", and "UnlockedFlags" stays empty.
		/// </summary>
		[Fact]
		public void ASkinIconVideoGrantsNothingToAFlagPreviewedBefore()
		{
			Start();
			Click("GarageButton");
			ShowShip("Sherman");
			Click("FlagsButton");
			ClickSlot("Flags", 2, "SkinImage");
			Click("FlagsBackButton");
			Click("SkinsButton");
			ClickSlot("Skins", 1, "SkinImage");
			Touch(new Vector2(1130, 150));

			Assert.Equal(1, PlayerPrefs.GetInt("ADS_COUNT_SKIN", 0));
			Assert.Equal("Default", Garage.CurrentItem.ShipStats.FlagId);
			Assert.Equal("", SecurePlayerPrefs.GetString("UnlockedFlags", ""));
		}

		/// <summary>
		/// Three touches raise "ADS_COUNT" to 3, which unlocks the T90 with no cash spent.
		/// </summary>
		[Fact]
		public void TouchesOnTheFreeTankIconPlayVideosThatUnlockTheT90()
		{
			Start();
			// As the main menu shows it, at the bottom left.
			Adunion4Unity.Instance.showFreeTankIcon();
			for(int i = 0; i < 3; i++)
			{
				Touch(new Vector2(160, 120));
			}

			Assert.Equal(3, PlayerPrefs.GetInt("ADS_COUNT", 0));
			Click("GarageButton");
			ShowShip("T90");
			Assert.True(Garage.CurrentItem.ShipStats.Unlocked);
			Assert.Equal(0, Account.Instance.SoftCurrency);
		}

		/// <summary>
		/// The range [0..3] keeps elements 0, 1 and 2. Only the skins are trimmed, yet all three
		/// menus must report a single page and a disabled next-page button.
		/// </summary>
		[Fact]
		public void AFullPageOfSkinsFlagsOrWeaponsIsTheLastPage()
		{
			Start();
			Click("GarageButton");
			ShowShip("Sherman");
			// A tank with as many skins as the menu has slots.
			Garage.CurrentItem.PlayerShipData.Skins = Garage.CurrentItem.PlayerShipData.Skins[0..3];
			foreach(string menu in new[] { "Skins", "Flags", "Weapons" })
			{
				Click(menu + "Button");
				Assert.Equal("PAGE 1/1", Text(menu + "PageText"));
				Assert.False(GameObject.Find(menu + "NextPageButton").GetComponent<UIButton>().Interactable);
				Click(menu + "BackButton");
			}
		}
	}
}
