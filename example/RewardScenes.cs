/*
 * Builds the main menu's reward menus in code: a daily reward row, daily cards, a gem mine and a
 * spin wheel menu. Each one is opened by a main menu button and added to the shared menu list.
 * Reward assets are created as ScriptableObject instances, with private fields set through
 * SetField and fixed ranges whose minimum equals their maximum. The daily reward row builds one
 * slot template under EngineLoop.AsPrefab and makes a copy of it for the final slot. A separate
 * DailyRewardInitialize object is pointed at that row's UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.DailyReward;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.GemMine;
using WelbeVel.Hub;
using WelbeVel.SpinTheWheel;
using WelbeVel.Tools;
using WelbeVel.UI;

namespace Example
{
	/// <summary>
	/// The reward menus in "GUI": the daily reward row (opened at start by DailyRewardInitialize when
	/// a slot can be claimed), the gem mine and the spin wheels, each opened from the main menu.
	/// </summary>
	public static partial class GameScenes
	{
		/// <summary>
		/// Relies on the list already holding a menu with the id MainMenu. Each button's menu id
		/// must match the id used by the builder below it.
		/// </summary>
		static partial void AddRewardMenus(GameObject canvas, List<MenuInfo> menus)
		{
			MenuInfo mainMenu = menus.Find(m => m.Id == "MainMenu");
			Button(mainMenu, "DailyRewardsButton", MenuButton.ButtonType.OpenMenu, "DailyRewards");
			Button(mainMenu, "DailyCardsButton", MenuButton.ButtonType.OpenMenu, "DailyCards");
			Button(mainMenu, "GemMineButton", MenuButton.ButtonType.OpenMenu, "GemMine");
			Button(mainMenu, "SpinTheWheelButton", MenuButton.ButtonType.OpenMenu, "SpinTheWheel");

			menus.Add(DailyRewardsMenu(canvas));
			menus.Add(DailyCardsMenu(canvas));
			menus.Add(GemMineMenu(canvas));
			menus.Add(SpinTheWheelMenu(canvas));
		}

		/// <summary>
		/// A sprite for a reward's icon.
		/// </summary>
		static Sprite Icon(string name)
		{
			// A blank 4 by 4 texture, used whole, with its pivot at the bottom-left corner; only
			// the name tells the icons apart.
			Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
			sprite.name = name;
			return sprite;
		}

		/// <summary>
		/// A gem mine gold reward asset: amount gold, plus bonus gold.
		/// </summary>
		static GemMineGemReward GoldReward(string id, int amount, int bonus)
		{
			GemMineGemReward reward = ScriptableObject.CreateInstance<GemMineGemReward>();
			SetField(reward, "_id", id);
			SetField(reward, "_icon", Icon("GoldIcon"));
			// Minimum and maximum are equal, so each range holds a single value. For example,
			// GoldReward("GemMineGold", 50, 10) gives an amount range of 50 to 50 and a gold range
			// of 10 to 10.
			reward.AmountMinMax = new MinMaxInt { Min = amount, Max = amount };
			reward.GoldMinMax = new MinMaxInt { Min = bonus, Max = bonus };
			return reward;
		}

		static MenuInfo DailyRewardsMenu(GameObject canvas)
		{
			// Closed by id: opened at start, the row is not in the menu history.
			MenuInfo menu = Menu(canvas, "DailyRewards", 1);
			Button(menu, "DailyRewardsBackButton", MenuButton.ButtonType.CloseMenu, "DailyRewards");

			DailyRewardsData data = ScriptableObject.CreateInstance<DailyRewardsData>();
			// Five gold rewards with ids DailyGold1 to DailyGold5 and amounts 10, 20, 30, 40 and
			// 50, none with bonus gold.
			for(int i = 1; i <= 5; i++)
			{
				data.RandomRewards.Add(new RewardBase { Reward = GoldReward("DailyGold" + i, 10 * i, 0) });
			}
			// A sixth entry, two repairs with no gold, whose icon is drawn at 1.5 times the normal
			// scale.
			GemMineSpecialPowerReward repair = ScriptableObject.CreateInstance<GemMineSpecialPowerReward>();
			SetField(repair, "_id", "DailyRepair");
			SetField(repair, "_icon", Icon("RepairIcon"));
			repair.SpecialType = SpecialType.Repair;
			repair.AmountMinMax = new MinMaxInt { Min = 2, Max = 2 };
			repair.GoldMinMax = new MinMaxInt { Min = 0, Max = 0 };
			data.RandomRewards.Add(new RewardBase { Reward = repair, ImageScale = 1.5f });

			// A slot: its icon, texts, and the claim button shown while it is UnLocked.
			GameObject slot = new GameObject("DailyRewardSlot", typeof(RectTransform));
			// Kept as a template; rewardsUI gets it as CollectButtonPrefab below.
			EngineLoop.AsPrefab(slot);
			DailyRewardCollectButton slotButton = slot.AddComponent<DailyRewardCollectButton>();
			slotButton.Animator = slot.AddComponent<Animator>();
			slotButton.Icons = new Image[] { Child(slot.transform, "DailySlotIcon").AddComponent<Image>() };
			slotButton.ItemNameText = Label(slot.transform, "DailySlotName");
			slotButton.ItemAmountText = Label(slot.transform, "DailySlotAmount");
			slotButton.DayText = Label(slot.transform, "DailySlotDay");
			UIButton claim = UIButtonObject(slot.transform, "DailyClaimButton");
			// The claim button is both the slot's only entry in Buttons and its ClaimButton
			// object.
			slotButton.Buttons = new UIButton[] { claim };
			slotButton.ClaimButton = claim.gameObject;

			DailyRewardsUI rewardsUI = menu.MenuRect.gameObject.AddComponent<DailyRewardsUI>();
			// Must match the menu id given to Menu above.
			rewardsUI.DailyRewardMenuName = "DailyRewards";
			rewardsUI.DailyRewardsData = data;
			rewardsUI.CollectButtonPrefab = slotButton;
			// Slots are spawned under this child of the menu.
			rewardsUI.SpawnParent = Child(menu.MenuRect, "DailySlots").transform;
			// Instantiating the component copies the whole slot object under the menu and returns
			// the copy's component. The copy's references to its own children point at the copy's
			// children.
			rewardsUI.FinalCollectButton = Object.Instantiate(slotButton, menu.MenuRect);
			rewardsUI.FinalCollectButton.name = "DailyFinalSlot";
			rewardsUI.DaysCountDownObject = Child(menu.MenuRect, "DaysCountDown");
			// The countdown label is added straight onto the countdown object rather than found as
			// a child label.
			rewardsUI.DaysCountDown = rewardsUI.DaysCountDownObject.AddComponent<Text>();

			// This child sits on the canvas, not inside the menu rect.
			Child(canvas.transform, "DailyRewardInitialize").AddComponent<DailyRewardInitialize>().DailyRewardsUI = rewardsUI;
			return menu;
		}

		/// <summary>
		/// The daily cards: a card a day, of money, gold and a tank.
		/// </summary>
		static MenuInfo DailyCardsMenu(GameObject canvas)
		{
			MenuInfo menu = Menu(canvas, "DailyCards", 1);
			Button(menu, "DailyCardsBackButton", MenuButton.ButtonType.CloseCurrentMenu, null);

			// The view and the mediator share the menu rect; the card count below is taken from
			// the mediator's rewards.
			DailyRewardUI view = menu.MenuRect.gameObject.AddComponent<DailyRewardUI>();
			view.ClaimAllButton = UIButtonObject(menu.MenuRect, "ClaimAllButton");
			DailyRewardMediator mediator = menu.MenuRect.gameObject.AddComponent<DailyRewardMediator>();
			// Three rewards: 500 money, 10 gold, and one ship named Leopard with the title Leopard
			// 2.
			mediator.Rewards = new RewardModel[]
			{
				new RewardModel { Name = "Cash", Amount = 500, RewardType = RewardType.Money },
				new RewardModel { Name = "Gold", Amount = 10, RewardType = RewardType.Gold },
				new RewardModel { Name = "Leopard 2", Amount = 1, ShipName = "Leopard", RewardType = RewardType.Ship1 }
			};
			// One card for each reward, so changing the reward list changes the card count.
			view.dailyCards = new DailyCard[mediator.Rewards.Length];
			for(int i = 0; i < view.dailyCards.Length; i++)
			{
				// Card names are 1-based, DailyCard1 to DailyCard3, while the array index starts
				// at 0.
				UIButton button = UIButtonObject(menu.MenuRect, "DailyCard" + (i + 1));
				DailyCard card = button.gameObject.AddComponent<DailyCard>();
				card.Button = button;
				card.CardNumberText = Label(button.transform, "DailyCardDay" + (i + 1));
				card.TitelText = Label(button.transform, "DailyCardTitle" + (i + 1));
				card.AmmountText = Label(button.transform, "DailyCardAmount" + (i + 1));
				// Each card names this menu, matching the id given to Menu above.
				card.CloseMenu = "DailyCards";
				view.dailyCards[i] = card;
			}
			return menu;
		}

		static MenuInfo GemMineMenu(GameObject canvas)
		{
			MenuInfo menu = Menu(canvas, "GemMine", 1);
			Button(menu, "GemMineBackButton", MenuButton.ButtonType.CloseCurrentMenu, null);

			GemMineNextRewardUI nextReward = menu.MenuRect.gameObject.AddComponent<GemMineNextRewardUI>();
			nextReward.NextRewardText = Label(menu.MenuRect, "GemMineNextRewardText");
			nextReward.Icon = Child(menu.MenuRect, "GemMineNextRewardIcon").AddComponent<Image>();

			GemItemUI gem = Child(menu.MenuRect, "GemMineGem").AddComponent<GemItemUI>();
			gem.GemImage = gem.gameObject.AddComponent<Image>();
			// The gem's value is 1.
			gem.Value = 1;

			// The reward boxes, one a gem target, each holding gold.
			GemMineBuilding mine = menu.MenuRect.gameObject.AddComponent<GemMineBuilding>();
			// A single reward asset: 50 gold items plus 10 bonus gold, both fixed.
			mine.Rewards.Add(GoldReward("GemMineGold", 50, 10));
			// Four slots, filled by the 1-based loop below at index i - 1.
			mine.CollectButtons = new GemMineCollectButton[4];
			for(int i = 1; i <= 4; i++)
			{
				// Every child of a box carries the box number. For example, box 2 has
				// GemMineBoxCollect2 and GemMineBoxButton2.
				GameObject box = Child(menu.MenuRect, "GemMineBox" + i);
				GemMineCollectButton button = box.AddComponent<GemMineCollectButton>();
				button.Animator = box.AddComponent<Animator>();
				button.CollectText = Label(box.transform, "GemMineBoxCollect" + i);
				button.CollectedText = Label(box.transform, "GemMineBoxCollected" + i);
				button.GemAmountText = Label(box.transform, "GemMineBoxGems" + i);
				button.ItemNameText = Label(box.transform, "GemMineBoxName" + i);
				button.ItemAmountText = Label(box.transform, "GemMineBoxAmount" + i);
				button.GoldAmountText = Label(box.transform, "GemMineBoxGold" + i);
				button.BlackAndWhiteOverlay = Child(box.transform, "GemMineBoxOverlay" + i).AddComponent<Image>();
				button.LockImage = Child(box.transform, "GemMineBoxLock" + i).AddComponent<Image>();
				button.GemIcon = Child(box.transform, "GemMineBoxGemIcon" + i).AddComponent<Image>();
				button.Icon = Child(box.transform, "GemMineBoxIcon" + i).AddComponent<Image>();
				button.Glow = Child(box.transform, "GemMineBoxGlow" + i).AddComponent<Image>();
				button.Button = UIButtonObject(box.transform, "GemMineBoxButton" + i);
				mine.CollectButtons[i - 1] = button;
			}
			return menu;
		}

		static MenuInfo SpinTheWheelMenu(GameObject canvas)
		{
			MenuInfo menu = Menu(canvas, "SpinTheWheel", 1);
			ChangeSpinType spinType = menu.MenuRect.gameObject.AddComponent<ChangeSpinType>();
			// The back button is looked up as a UIButton on whatever Button returns.
			spinType.BackBtn = Button(menu, "SpinBackButton", MenuButton.ButtonType.CloseCurrentMenu, null).GetComponent<UIButton>();

			spinType.FreeWheel = Child(menu.MenuRect, "DailyWheel");
			spinType.FreeWheelScript = spinType.FreeWheel.AddComponent<DailySpin>();
			// A straight line from (0, 0) to (1, 1).
			spinType.FreeWheelScript.SpinCurve = AnimationCurve.Linear(0, 0, 1, 1);
			spinType.FreeWheelScript.ItemEffects = new GameObject[] { Child(spinType.FreeWheel.transform, "DailyWheelItemGlow") };
			spinType.IAPWheel = Child(menu.MenuRect, "PremiumWheel");
			spinType.IAPWheelScript = spinType.IAPWheel.AddComponent<PaidSpin>();
			spinType.IAPWheelScript.ItemEffects = new GameObject[] { Child(spinType.IAPWheel.transform, "PremiumWheelItemGlow") };
			// The paid wheel starts both disabled and hidden, so the daily wheel is the one shown
			// first.
			spinType.IAPWheelScript.enabled = false;
			spinType.IAPWheel.SetActive(false);

			// The change button flips the wheels (its inspector listener) and reports the change.
			spinType.ChangeWheelBtn = UIButtonObject(menu.MenuRect, "ChangeWheelButton");
			spinType.ChangeWheelBtn.onClick.AddListener(() => spinType.OnChangeSpinType());
			spinType.ChangeWheelText = Label(spinType.ChangeWheelBtn.transform, "ChangeWheelText");
			spinType.IAPBtnGlow = Child(spinType.ChangeWheelBtn.transform, "ChangeWheelGlow").AddComponent<Image>();
			spinType.SpinBtn = UIButtonObject(menu.MenuRect, "SpinButton");
			spinType.IAPSpinBtnText = Label(spinType.SpinBtn.transform, "SpinButtonText");

			UIButton freeSpin = UIButtonObject(menu.MenuRect, "FreeSpinButton");
			// The video button is tied to the daily wheel's script, not the paid one.
			freeSpin.gameObject.AddComponent<VideoAdFreeSpinButton>().SpinTheWheelObject = spinType.FreeWheelScript;
			spinType.FreeSpinBtn = freeSpin.gameObject;
			spinType.BuyIAPSpins = Child(menu.MenuRect, "BuyPremiumSpins");
			// Two buy buttons, both children of the BuyPremiumSpins object.
			spinType.IAPBuyButtons.Add(Child(spinType.BuyIAPSpins.transform, "BuyPremiumSpins1"));
			spinType.IAPBuyButtons.Add(Child(spinType.BuyIAPSpins.transform, "BuyPremiumSpins2"));
			// Blank sprites named for each wheel, from Icon above.
			spinType.DailySpinSign = Icon("DailySpinSign");
			spinType.IAPSpinSign = Icon("PremiumSpinSign");
			spinType.Sign = Child(menu.MenuRect, "WheelSign").AddComponent<Image>();
			spinType.TweenStartPos = Child(menu.MenuRect, "SpinButtonsIn").transform;
			spinType.TweenEndPos = Child(menu.MenuRect, "SpinButtonsOut").transform;
			// The end point is 300 units to the right of its parent in local space; the start
			// point keeps its own position.
			spinType.TweenEndPos.localPosition = new Vector3(300, 0, 0);
			return menu;
		}
	}
}
