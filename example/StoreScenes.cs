using System.Collections.Generic;
using BattleShip.IAP;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using WelbeVel.Audio;
using WelbeVel.IAP;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.SpecialOffers;
using WelbeVel.IAP.SpecialOffers.UI;
using WelbeVel.IAP.UI;
using WelbeVel.InfoScreens.Impl;
using WelbeVel.UI;

namespace Example
{
	/// <summary>
	/// The store and the services in "GUI": the in-app store with its product list, the offers
	/// and the purchase messages (IAPManager with the catalogue asset Resources/IAPInfo), free gold
	/// for a video, the leaderboard and achievement buttons, the info overlays with a localised text,
	/// the house-ad overlay, the battle music and the sound manager.
	/// </summary>
	public static partial class GameScenes
	{
		/// <summary>
		/// The game's I2 terms that this area shows (the project's language source asset).
		/// </summary>
		static readonly LanguageSourceData storeTexts = StoreTexts();

		static partial void RegisterStoreScenes()
		{
			EngineLoop.RegisterResource("IAPInfo", StoreCatalogue());
			LocalizationManager.AddSource(storeTexts);
		}

		static partial void AddStoreMenus(GameObject canvas, List<MenuInfo> menus)
		{
			// Woken first, as a script execution order would run it: the store buttons ask it for
			// their products when they wake.
			GameObject store = Root("IAPManager");
			roots.Remove(store);
			roots.Insert(0, store);
			store.AddComponent<IAPManager>();
			store.AddComponent<IAPMessage>();
			Root("VideoAds").AddComponent<VideoAdHandler>();
			if(Object.FindObjectOfType<AudioManager>() == null)
			{
				Root("AudioManager").AddComponent<AudioManager>();
			}
			GameObject houseAd = Root("HouseAdInterstitial");
			vg_interstitialingame interstitial = houseAd.AddComponent<vg_interstitialingame>();
			interstitial.instcanvas = Child(houseAd.transform, "HouseAdCanvas");
			interstitial.instImage = interstitial.instcanvas.AddComponent<Image>();
			interstitial.instcanvas.SetActive(false);
			StoreMusic();

			InfoScreenManager infoScreens = Child(canvas.transform, "InfoScreens").AddComponent<InfoScreenManager>();
			UIButtonObject(canvas.transform, "InfoButton").onClick.AddListener(infoScreens.Toggle);

			MenuInfo mainMenu = menus.Find(m => m.Id == "MainMenu");
			StoreServiceButtons(mainMenu.MenuRect, infoScreens);
			menus.Add(StoreMenu(canvas));
			menus.Add(StoreOkayMessage(canvas));
		}

		/// <summary>
		/// The message box with only an okay button, which the purchase messages ask for.
		/// </summary>
		static MenuInfo StoreOkayMessage(GameObject canvas)
		{
			MenuInfo menu = Menu(canvas, "OkayMessageBox", 0);
			MessageMenu message = menu.MenuRect.gameObject.AddComponent<MessageMenu>();
			message.MessageType = MessageType.Okay;
			message.TitelText = Label(menu.MenuRect, "OkayMessageTitle");
			message.Text = Label(menu.MenuRect, "OkayMessageText");
			message.ConfirmButton = new UIButton[] { UIButtonObject(menu.MenuRect, "OkayButton") };
			message.CancelButton = new UIButton[0];
			return menu;
		}

		/// <summary>
		/// The catalogue: two gold packs and no-ads in the list, and a daily offer of the big pack at
		/// a lower price. Prices and titles are the ones set here (the store knows no titles).
		/// </summary>
		static IAPInfo StoreCatalogue()
		{
			IAPInfo info = ScriptableObject.CreateInstance<IAPInfo>();
			info.name = "IAPInfo";
			IAPCurrencyProduct small = StoreProduct<IAPCurrencyProduct>("gold_small", "", "Handful of Gold", 0.99f, ProductType.Consumable, true);
			small.Amount = 100;
			IAPCurrencyProduct large = StoreProduct<IAPCurrencyProduct>("gold_large", "GoldLarge", "Chest of Gold", 4.99f, ProductType.Consumable, true);
			large.Amount = 600;
			IAPCurrencyProduct offer = StoreProduct<IAPCurrencyProduct>("gold_large_offer", "GoldLarge", "Chest of Gold", 2.99f, ProductType.Consumable, false);
			offer.Amount = 600;
			offer.DiscountUIText = "-40%";
			NoAdsProduct noAds = StoreProduct<NoAdsProduct>("no_ads", "", "No Ads", 1.99f, ProductType.NonConsumable, true);
			info.IAPProducts = new IAPProduct[] { small, large, offer, noAds };

			DailyOffer daily = ScriptableObject.CreateInstance<DailyOffer>();
			daily.name = "DailyGold";
			daily.ID = "daily_gold";
			daily.ProductId = "gold_large_offer";
			info.SpecialOffers = new SpecialOfferBase[] { daily };
			return info;
		}

		static T StoreProduct<T>(string id, string group, string title, float price, ProductType type, bool showUI) where T : DefaultProduct
		{
			T product = ScriptableObject.CreateInstance<T>();
			product.name = id;
			product.ID = id;
			product.ProductGroup = group;
			product.GlobalPlatformId = "com.welbevel.battleship." + id;
			product.platformIds = new PlatformId[] { new PlatformId { Platform = Platform.Android, Id = id } };
			product.productType = type;
			product.Titel = title;
			product.Price = price;
			product.Description = string.Empty;
			product.ShowUI = showUI;
			product.LocalisationSettings.UseLocalizedTitel = false;
			product.LocalisationSettings.UseLocalizedPrice = false;
			product.LocalisationSettings.UseLocalizedDescription = false;
			return product;
		}

		static LanguageSourceData StoreTexts()
		{
			LanguageSourceData source = new LanguageSourceData();
			source.AddLanguage("English", "en");
			source.AddTerm("Info/Free Gold").Languages[0] = "Watch a video for [AMOUNT] gold";
			return source;
		}

		/// <summary>
		/// On the main menu: the store, free gold for a video, the leaderboards, the achievements, and
		/// a three-page help overlay.
		/// </summary>
		static void StoreServiceButtons(RectTransform mainMenu, InfoScreenManager infoScreens)
		{
			Transform services = Child(mainMenu, "ServiceButtons").transform;
			UIButtonObject(services, "StoreButton").gameObject.AddComponent<MenuButton>().MenuId = "Store";
			UIButton freeMoney = UIButtonObject(services, "FreeMoneyButton");
			Label(freeMoney.transform, "FreeMoney");
			freeMoney.gameObject.AddComponent<FreeMoneyButton>().Type = CurrencyType.HardCurrency;
			UIButtonObject(services, "LeaderboardsButton").gameObject.AddComponent<ShowLeaderboardsUI>();
			UIButtonObject(services, "AchievementsButton").gameObject.AddComponent<ShowAchievementsUI>();

			GameObject help = Child(mainMenu, "MainMenuHelp");
			InfoOverlayMultipleScreens overlay = help.AddComponent<InfoOverlayMultipleScreens>();
			overlay.OverlayScreen = StoreInfoScreen(help.transform, "MainMenuHelpOverlay");
			overlay.Screens = new InfoScreen[3];
			for(int i = 0; i < overlay.Screens.Length; i++)
			{
				overlay.Screens[i] = StoreInfoScreen(overlay.OverlayScreen.transform, "HelpPage" + (i + 1));
			}
			Text freeGold = Label(overlay.Screens[1].transform, "HelpFreeGoldText");
			ReplaceTextAfterLocalisation replace = freeGold.gameObject.AddComponent<ReplaceTextAfterLocalisation>();
			replace.ReplaceText = "[AMOUNT]";
			replace.ReplaceWith = "5";
			Localize localized = freeGold.gameObject.AddComponent<Localize>();
			localized.Term = "Info/Free Gold";
			localized.LocalizeEvent.AddListener(replace.OnTextLocalised);
			UIButtonObject(overlay.OverlayScreen.transform, "InfoNextButton").onClick.AddListener(overlay.Next);
			UIButtonObject(overlay.OverlayScreen.transform, "InfoPrevButton").onClick.AddListener(overlay.Prev);
			UIButtonObject(overlay.OverlayScreen.transform, "InfoCloseButton").onClick.AddListener(infoScreens.Hide);
		}

		/// <summary>
		/// A screen of an info overlay, hidden until shown.
		/// </summary>
		static InfoScreen StoreInfoScreen(Transform parent, string name)
		{
			InfoScreen screen = Child(parent, name).AddComponent<InfoScreen>();
			screen.gameObject.SetActive(false);
			return screen;
		}

		/// <summary>
		/// The store: the product list, whose buttons show the running offer of their product's group,
		/// the daily offer and a random offer with their timers, restore purchases (shown on iOS only),
		/// a help overlay and a sound when it opens.
		/// </summary>
		static MenuInfo StoreMenu(GameObject canvas)
		{
			MenuInfo menu = Menu(canvas, "Store", 1);
			Button(menu, "StoreBackButton", MenuButton.ButtonType.CloseCurrentMenu, null);

			GameObject prefab = new GameObject("ProductButton", typeof(RectTransform));
			EngineLoop.AsPrefab(prefab);
			Text price = Label(prefab.transform, "Price");
			Text title = Label(prefab.transform, "Title");
			Text description = Label(prefab.transform, "Description");
			prefab.AddComponent<Image>();
			prefab.AddComponent<UIButton>();
			IAPButtonSpecialOffer productButton = prefab.AddComponent<IAPButtonSpecialOffer>();
			productButton.PriceText = price;
			productButton.TitleText = title;
			productButton.DescriptionText = description;
			productButton.DefaultPriceGameObject = Child(prefab.transform, "DefaultPrice");
			productButton.DefaultPrice = productButton.DefaultPriceGameObject.AddComponent<Text>();
			productButton.TimerObject = Child(prefab.transform, "Timer");
			productButton.TimerText = productButton.TimerObject.AddComponent<Text>();
			productButton.DiscountGameObject = Child(prefab.transform, "Discount");
			productButton.DiscountText = productButton.DiscountGameObject.AddComponent<Text>();
			productButton.ProductPurchaseState = IAPButton.ButtonState.DisableInteractable;
			IAPLoadUIPrefabs list = Child(menu.MenuRect, "ProductList").AddComponent<IAPLoadUIPrefabs>();
			list.Prefab = prefab;
			list.OrderBy = IAPLoadUIPrefabs.OrderByType.Ascend;

			IAPButtonCurrentSpecialOffer offer = OfferButton<IAPButtonCurrentSpecialOffer>(menu.MenuRect, "DailyOffer");
			offer.ProductId = "daily_gold";
			offer.SpecialOfferGameObject.AddComponent<SetAnalyticsPurchaseLocation>().SpecialOfferType = "Daily";
			OfferButton<IAPButtonRandomSpecialOffer>(menu.MenuRect, "RandomOffer");

			UIButtonObject(menu.MenuRect, "RestorePurchasesButton").gameObject.AddComponent<IAPButtonRestorePurchases>();

			GameObject help = Child(menu.MenuRect, "StoreHelp");
			help.AddComponent<InfoOverlay>().Screen = StoreInfoScreen(help.transform, "StoreHelpScreen");
			help.GetComponent<InfoOverlay>().AnalyticsScreenID = "Store Help";

			GameObject sound = Child(menu.MenuRect, "StoreOpenSound");
			sound.AddComponent<AudioSource>().clip = AudioClip.Create("StoreOpen", 22050, 1, 44100, false);
			sound.GetComponent<AudioSource>().playOnAwake = false;
			sound.AddComponent<PlaySoundOnEnable>();
			return menu;
		}

		/// <summary>
		/// A button selling a running offer, with its price and title, the old price, the discount
		/// and the time left in its content (name + "Content").
		/// </summary>
		static T OfferButton<T>(Transform parent, string name) where T : IAPButtonCurrentSpecialOffer
		{
			UIButton button = UIButtonObject(parent, name + "Button");
			T offer = button.gameObject.AddComponent<T>();
			offer.SpecialOfferGameObject = Child(button.transform, name + "Content");
			Transform content = offer.SpecialOfferGameObject.transform;
			offer.PriceText = Label(content, name + "Price");
			offer.TitleText = Label(content, name + "Title");
			offer.OldPriceObject = Child(content, name + "OldPrice");
			offer.OldPriceText = offer.OldPriceObject.AddComponent<Text>();
			offer.TimerObject = Child(content, name + "Timer");
			offer.TimerText = offer.TimerObject.AddComponent<Text>();
			offer.DiscountGameObject = Child(content, name + "Discount");
			offer.DiscountText = offer.DiscountGameObject.AddComponent<Text>();
			return offer;
		}

		/// <summary>
		/// The battle music beside LoadInScenes, which starts it when a battle starts: a 2 s intro,
		/// then a looping theme.
		/// </summary>
		static void StoreMusic()
		{
			GameObject loadInScenes = roots.Find(r => r.name == "LoadInScenes");
			if(loadInScenes == null)
			{
				return;
			}
			GameObject music = Child(loadInScenes.transform, "BattleMusic");
			music.AddComponent<AudioSource>().playOnAwake = false;
			AudioSequencePlayer player = music.AddComponent<AudioSequencePlayer>();
			player.PlayList = new List<AudioData>
			{
				new AudioData { Clip = AudioClip.Create("BattleIntro", 88200, 1, 44100, false), EndFrame = -1 },
				new AudioData { Clip = AudioClip.Create("BattleTheme", 441000, 1, 44100, false), Loop = true }
			};
		}
	}
}
