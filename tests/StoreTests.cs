/*
 * Xunit tests of the store, offers, purchase paths, ads, social services, help overlays and
 * sounds. They drive the GUI and check the account, prefs, analytics events and logged messages.
 * xUnit builds a new instance for each test, so the constructor's log subscription and the list it
 * fills cover one test only. Dispose detaches that subscription and sets both simulated stores
 * back to unpaid answers. Each test begins with Start, which clears the IAP manager's static store
 * links, installs a new Local social platform, empties the recorded analytics and then starts the
 * game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using WelbeVel.Ads;
using WelbeVel.Audio;
using WelbeVel.DailyReward;
using WelbeVel.IAP;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.SpecialOffers;
using WelbeVel.IAP.SpecialOffers.UI;
using WelbeVel.TimeHelper;
using WelbeVel.UI;
using Xunit;
using Program = Example.Program;

namespace Tests
{
	/// <summary>
	/// The store, the ads, the services, the info overlays and the sounds, from the GUI.
	/// </summary>
	public class StoreTests : IDisposable
	{
		/// <summary>
		/// Several tests check plugin calls and purchase callbacks by the text found here.
		/// </summary>
		readonly List<string> log = new List<string>();

		public StoreTests()
		{
			Application.logMessageReceived += Record;
		}

		public void Dispose()
		{
			Application.logMessageReceived -= Record;
			// Both switches make a simulated store answer purchases as paid. Clearing them here
			// keeps a test that sets one and then fails from paying for the next test's purchases.
			StandardPurchasingModule.AnswersPaid = false;
			AndroidJavaClass.PayAnswersPaid = false;
		}

		void Record(string message, string stack, LogType type)
		{
			log.Add(message);
		}

		/// <summary>
		/// A new start of the app with the main menu up: the store's static connection and the
		/// signed-in player are gone, the daily reward popup has been seen, and the log is kept.
		/// </summary>
		void Start()
		{
			// Being static, these private fields would otherwise carry the previous test's store
			// into the new start. If either field is renamed, GetField returns null and the loop
			// throws.
			FieldInfo[] storeLinks = { typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static), typeof(IAPManager).GetField("m_StoreExtensionProvider", BindingFlags.NonPublic | BindingFlags.Static) };
			foreach(FieldInfo field in storeLinks)
			{
				field.SetValue(null, null);
			}
			StandardPurchasingModule.AnswersPaid = false;
			// The new platform has no signed-in user, which the leaderboards test relies on for
			// its first click.
			Social.Active = new Local();
			Analytics.SentEvents.Clear();
			Game.Start();
		}

		static string TextOf(string name)
		{
			return GameObject.Find(name).GetComponent<Text>().text;
		}

		static bool Shown(string name)
		{
			return GameObject.Find(name) != null;
		}

		/// <summary>
		/// The value is 0 while the key is unset; a paid gold_small purchase sets it to 1, and
		/// setting it to 1 by hand turns the full-screen ad off.
		/// </summary>
		static int AdsFree
		{
			get { return PlayerPrefs.GetInt("IS_ADS_FREE", 0); }
		}

		static bool Sent(string name, string value)
		{
			// True when an event of that name carries the value in any of its parameters.
			return Analytics.SentEvents.Any(e => e.Key == name && e.Value.Values.Contains(value));
		}

		[Fact]
		public void StoreListsProductsAndOffer_UnpaidPurchaseGrantsNothing()
		{
			Start();
			Program.Click("StoreButton");
			EngineLoop.Run(0.5f);

			Assert.Equal("€ 0.99", TextOf("gold_small/Price"));
			Assert.Equal("Chest of Gold", TextOf("gold_large/Title"));
			Assert.Equal("€ 2.99", TextOf("gold_large/Price"));
			Assert.Equal("€ 4.99", TextOf("gold_large/DefaultPrice"));
			Assert.Equal("€ 1.99", TextOf("no_ads/Price"));
			Assert.False(Shown("gold_large_offer"));
			Assert.Equal("€ 2.99", TextOf("DailyOfferPrice"));
			Assert.Equal("€ 4.99", TextOf("DailyOfferOldPrice"));
			// The time left until local midnight, formatted as hours and minutes with the colon
			// escaped, is compared with the first five characters of the timer text.
			TimeSpan left = DateTime.Today.AddDays(1) - DateTime.Now;
			Assert.Equal(left.ToString("hh\\:mm"), TextOf("DailyOfferTimer").Substring(0, 5));

			Program.Click("gold_large");
			EngineLoop.Run(0.5f);

			// Clicking gold_large charges the offer product instead; the answer, unpaid by
			// default, grants neither currency nor the ad-free flag.
			Assert.Contains("[Android] paycom.paynovoff.PayCallNovOff.doCharge(2, gold_large_offer)", log);
			Assert.Contains("+++AdPayCallback handleResult: 0,2,gold_large_offer", log);
			Assert.Equal(0, Account.Instance.HardCurrency);
			Assert.Equal(0, AdsFree);
			Assert.False((bool)typeof(Adunion4Unity).GetField("isDebug", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Adunion4Unity.Instance));
		}

		[Fact]
		public void Offers_ShowTheOfferProductsDiscount_AndTheRandomOfferSellsIt()
		{
			Start();
			Program.Click("StoreButton");
			EngineLoop.Run(0.5f);

			// 2.99 against the default 4.99 is about 40% off, the figure shown on the product, the
			// daily offer and the random offer alike.
			Assert.Equal("-40%", TextOf("gold_large/Discount"));
			Assert.Equal("-40%", TextOf("DailyOfferDiscount"));
			Assert.Equal("€ 2.99", TextOf("RandomOfferPrice"));
			Assert.Equal("-40%", TextOf("RandomOfferDiscount"));
			Program.Click("RandomOfferButton");
			EngineLoop.Run(0.5f);
			Assert.Contains("[Android] paycom.paynovoff.PayCallNovOff.doCharge(2, gold_large_offer)", log);
			Assert.Equal(0, Account.Instance.HardCurrency);
		}

		[Fact]
		public void ProductButtons_LeaveNoOfferHandlersWhenClosed_AndSellTheirOwnProductWhenTheOfferHasNone()
		{
			Start();
			SpecialOfferBase daily = IAPManager.Instance.GetSpecialOffers()[0];
			FieldInfo handlers = typeof(SpecialOfferBase).GetField("OnNewOffer", BindingFlags.NonPublic | BindingFlags.Instance);
			// Opening and closing the store twice must leave no offer button subscribed to the
			// daily offer's private OnNewOffer event, which is read by reflection.
			for(int i = 0; i < 2; i++)
			{
				Program.Click("StoreButton");
				EngineLoop.Run(0.5f);
				Program.Click("StoreBackButton");
			}
			Delegate left = (Delegate)handlers.GetValue(daily);
			Assert.True(left == null || left.GetInvocationList().All(d => !(d.Target is IAPButtonSpecialOffer)));

			Program.Click("StoreButton");
			EngineLoop.Run(0.5f);
			Assert.Equal("€ 2.99", TextOf("gold_large/Price"));
			// The next day's offer names a product that the catalogue does not hold.
			((DailyOffer)daily).ProductId = "gold_huge_offer";
			// Initializing again with the unknown id makes the open store's button fall back to
			// its own product: the full 4.99 price and a charge for gold_large.
			daily.Initialize();
			Assert.Equal("€ 4.99", TextOf("gold_large/Price"));
			Program.Click("gold_large");
			EngineLoop.Run(0.5f);
			Assert.Contains("[Android] paycom.paynovoff.PayCallNovOff.doCharge(1, gold_large)", log);
		}

		[Fact]
		public void PayPath_OnlyATestsOwnPaidAnswerGrants_AndOnlyOnce()
		{
			Start();
			// Only the pay path answers paid here; the store-module switch stays off.
			AndroidJavaClass.PayAnswersPaid = true;
			Program.Click("StoreButton");
			EngineLoop.Run(0.5f);
			Program.Click("gold_small");
			EngineLoop.Run(0.5f);

			// The paid purchase gives 100 hard currency, sets the ad-free flag and opens a message
			// box titled with the product's name.
			Assert.Equal(100, Account.Instance.HardCurrency);
			Assert.Equal(1, AdsFree);
			Assert.Equal("OkayMessageBox", MenuManager.Instance.CurrentMenuName);
			Assert.Equal("Handful of Gold", TextOf("OkayMessageTitle"));

			// The SDK repeating its answer grants nothing more: the purchase callback is used once.
			AdPayCallback.Instance.handleResult("1,0,gold_small");
			Assert.Equal(100, Account.Instance.HardCurrency);
		}

		[Fact]
		public void UnknownProduct_ShowsTheIAPErrorNamingIt()
		{
			Start();
			IAPManager.Instance.BuyProduct("gold_mountain");
			EngineLoop.Run(0.5f);

			Assert.Equal("IAP Error", TextOf("OkayMessageTitle"));
			Assert.Contains("gold_mountain", TextOf("OkayMessageText"));
			// The error comes before any charge call is logged.
			Assert.DoesNotContain(log, m => m.Contains("doCharge"));
		}

		[Fact]
		public void UnityIapStore_BindsProducts_ChargesOnlyWhenPaid_RestoresOnlyOnIos()
		{
			Start();
			IAPProduct small = IAPManager.Instance.GetProduct("gold_small");
			Assert.Equal("gold_small", small.product.definition.storeSpecificId);
			// The controller is read from the same private static field that Start cleared and
			// Game.Start filled again.
			IStoreController store = (IStoreController)typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

			// Unpaid, the purchase grants nothing and shows the IAP error, which is dismissed
			// before the next purchase.
			store.InitiatePurchase(small.GlobalPlatformId);
			EngineLoop.Run(0.5f);
			Assert.Equal(0, Account.Instance.HardCurrency);
			Assert.Equal(0, AdsFree);
			Assert.Equal("IAP Error", TextOf("OkayMessageTitle"));
			Program.Click("OkayButton");

			// With AnswersPaid on, the same purchase grants 100 gold and records a Purchases event
			// naming the GUI as source and a Transaction event with the product id. The switch is
			// cleared right after, so nothing later in the test is paid.
			StandardPurchasingModule.AnswersPaid = true;
			store.InitiatePurchase(small.GlobalPlatformId);
			EngineLoop.Run(0.5f);
			Assert.Equal(100, Account.Instance.HardCurrency);
			Assert.Equal("Handful of Gold", TextOf("OkayMessageTitle"));
			Assert.True(Sent("Purchases", "Bought gold_small from: GUI"));
			Assert.Contains(Analytics.SentEvents, e => e.Key == "Transaction" && (string)e.Value["productId"] == "gold_small");
			StandardPurchasingModule.AnswersPaid = false;

			Program.Click("OkayButton");
			Program.Click("StoreButton");
			EngineLoop.Run(0.5f);
			// On this platform the restore button is hidden and a restore call only logs its
			// failure.
			Assert.False(Shown("RestorePurchasesButton"));
			IAPManager.Instance.RestorePurchases();
			Assert.Contains(log, m => m.StartsWith("RestorePurchases FAIL. Not supported on this platform"));
		}

		[Fact]
		public void FreeGoldVideoRewardsOnceAfterTheVideo_VideoIcons()
		{
			Start();
			// The start itself has already logged a video icon call.
			Assert.Contains(log, m => m.Contains("showVideoIcon(T90VideoIcon3"));
			Assert.Equal(0, Account.Instance.HardCurrency);
			Program.Click("FreeMoneyButton");
			EngineLoop.Run(0.5f);

			Assert.Equal(5, Account.Instance.HardCurrency);
			Assert.True(Sent("VideoRewards", "Free Gold"));
			// A second report of the video gives nothing more.
			AdVedioCallBack.Instance.OnVideoFinished("18");
			Assert.Equal(5, Account.Instance.HardCurrency);

			Program.Click("StoreButton");
			// Opening the store leaves no video icon name recorded.
			Assert.Equal("", Adunion4Unity.Instance.curIconName);
		}

		/// <summary>
		/// A video button with free slots, as a game screen would subclass it.
		/// </summary>
		class FreeCardsButton : VideoAdButton
		{
			public int Rewards;

			protected override void GetReward()
			{
				Rewards++;
			}
		}

		[Fact]
		public void VideoAdSlots_AreUsedByWatchedVideos_AndRefillAfterTheWait()
		{
			Start();
			GameObject go = new GameObject("FreeCardsButton", typeof(RectTransform));
			// The object stays inactive until the button's fields are set, because Unity delays
			// Awake and OnEnable of components added to an inactive object until it is activated.
			go.SetActive(false);
			go.transform.SetParent(MenuManager.Instance.GetMenuInfo("MainMenu").MenuRect, false);
			go.AddComponent<Image>();
			go.AddComponent<UIButton>();
			FreeCardsButton button = go.AddComponent<FreeCardsButton>();
			button.NotificationIcon = new GameObject("FreeCardsIcon");
			button.NotificationIcon.transform.SetParent(go.transform);
			button.Timer = new GameObject("FreeCardsTimer").AddComponent<Image>();
			button.Timer.transform.SetParent(go.transform);
			button.FreeCardsNotificationText = new GameObject("FreeCardsCount").AddComponent<Text>();
			button.FreeCardsNotificationText.transform.SetParent(go.transform);
			button.TotalSlots = 2;
			// The test outlasts this slot wait with a 1.1 second sleep further down.
			button.WaitTime = new TimeInfo(0, 0, 0, 1);
			go.SetActive(true);
			EngineLoop.Run(0.1f);

			// Two watched videos use both slots: two rewards, a count of 0, the button disabled
			// and the notification icon hidden.
			Program.Click("FreeCardsButton");
			EngineLoop.Run(0.1f);
			Program.Click("FreeCardsButton");
			EngineLoop.Run(0.1f);
			Assert.Equal(2, button.Rewards);
			Assert.Equal("0", button.FreeCardsNotificationText.text);
			Assert.False(go.GetComponent<UIButton>().Interactable);
			Assert.False(button.NotificationIcon.activeSelf);

			// The refill follows real time: the thread sleeps instead of frames being run, then
			// one short step lets the button show both slots again.
			System.Threading.Thread.Sleep(1100);
			EngineLoop.Run(0.1f);
			Assert.Equal("2", button.FreeCardsNotificationText.text);
			Assert.True(go.GetComponent<UIButton>().Interactable);
			Assert.True(button.NotificationIcon.activeSelf);
		}

		[Fact]
		public void FullScreenAd_IsShownOnTheMainMenu_UnlessAdsAreOff()
		{
			Start();
			EngineLoop.Run(0.5f);
			Assert.Contains(log, m => m.Contains("showFullAd(android.app.Activity, 10)"));

			PlayerPrefs.SetInt("IS_ADS_FREE", 1);
			// The log is cleared so that only messages from the reopened main menu count.
			log.Clear();
			Program.Click("StoreButton");
			MenuManager.Instance.OpenMenu("MainMenu");
			EngineLoop.Run(1.5f);
			Assert.Contains("+++ FullAd: 10 is Free", log);
			Assert.DoesNotContain(log, m => m.Contains("showFullAd"));
		}

		[Fact]
		public void LeaderboardsAskToSignInFirst_AchievementsOpen()
		{
			Start();
			Local social = (Local)Social.Active;
			Program.Click("LeaderboardsButton");
			Assert.True(Social.localUser.authenticated);
			// The first click only signs the local user in and shows no screen; the second click
			// opens the leaderboard.
			Assert.Empty(social.ShownScreens);

			Program.Click("LeaderboardsButton");
			Program.Click("AchievementsButton");
			Assert.Equal(new[] { "Leaderboard", "Achievements" }, social.ShownScreens);
		}

		[Fact]
		public void InfoOverlaysShowPageAndHide_WithTheLocalisedText()
		{
			Start();
			Program.Click("InfoButton");
			Assert.True(Shown("HelpPage1"));
			Program.Click("InfoNextButton");
			EngineLoop.Run(0.1f);
			Assert.False(Shown("HelpPage1"));
			// The second page shows its localised free-gold text.
			Assert.Equal("Watch a video for 5 gold", TextOf("HelpFreeGoldText"));
			Program.Click("InfoNextButton");
			Program.Click("InfoNextButton");
			Assert.True(Shown("HelpPage3"));
			Program.Click("InfoPrevButton");
			Assert.True(Shown("HelpPage2"));
			Program.Click("InfoCloseButton");
			Assert.False(Shown("MainMenuHelpOverlay"));

			// In the store, the info button shows the store's own help, also after a second info manager
			// woke and gave way to the scene's.
			new GameObject("SecondInfoScreens").AddComponent<WelbeVel.InfoScreens.Impl.InfoScreenManager>();
			Program.Click("StoreButton");
			EngineLoop.Run(0.2f);
			Program.Click("InfoButton");
			Assert.True(Shown("StoreHelpScreen"));
			Assert.True(Sent("Screen", "Store Help"));
			Program.Click("InfoButton");
			Assert.False(Shown("StoreHelpScreen"));
		}

		[Fact]
		public void BattleMusicPlaysItsSequence_OneShotsSound_EventsRecorded()
		{
			Start();
			AudioSource music = GameObject.Find("BattleMusic").GetComponent<AudioSource>();
			Assert.False(music.isPlaying);
			// Starting a game plays the intro first and, after 2.5 seconds of frames, the looping
			// theme; completing the mission brings the volume to 0 within a second.
			LoadInScenes.Instance.StartGame();
			Assert.Equal("BattleIntro", music.clip.name);
			Assert.True(music.isPlaying);
			EngineLoop.Run(2.5f);
			Assert.Equal("BattleTheme", music.clip.name);
			Assert.True(music.loop);
			MissionEvents.MissionComplete();
			EngineLoop.Run(1f);
			Assert.Equal(0f, music.volume);

			// A 0.1 second mono clip: 4410 samples at 44100 Hz.
			AudioClip click = AudioClip.Create("Click", 4410, 1, 44100, false);
			AudioManager.Instance.PlayOneShot(click, 1f, SoundType.UI);
			Assert.Contains(AudioManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying);

			Program.Click("StoreButton");
			Assert.True(GameObject.Find("StoreOpenSound").GetComponent<AudioSource>().isPlaying);
			Assert.True(Sent("Screen", "Menu name:Store"));
		}

		[Fact]
		public void BattleMusic_RestartedDuringItsIntro_PlaysTheWholeIntroAgainThenTheTheme()
		{
			Start();
			AudioSource music = GameObject.Find("BattleMusic").GetComponent<AudioSource>();
			LoadInScenes.Instance.StartGame();
			EngineLoop.Run(1.5f);
			// Restarted 1.5 seconds in, the intro plays again from the start. It is still on one
			// second later and gives way to the theme 2.5 seconds after the restart, with no index
			// error logged.
			LoadInScenes.Instance.StartGame();
			EngineLoop.Run(1f);
			Assert.Equal("BattleIntro", music.clip.name);
			EngineLoop.Run(1.5f);
			Assert.Equal("BattleTheme", music.clip.name);
			Assert.DoesNotContain(log, m => m.Contains("ArgumentOutOfRangeException"));
		}
	}
}
