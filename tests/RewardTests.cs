/*
 * Xunit tests that drive the game's reward features through its GUI: the daily reward row, the
 * daily cards, the gem mine and the spin-the-wheel menus. Each test first calls Start to bring the
 * game and the gem mine's counts back to launch state. It then clicks named objects with
 * Program.Click, advances frames with EngineLoop.Run, and checks the account, the saved prefs and
 * the on-screen state. SavedRow and SaveRow round-trip the row's JSON in SecurePlayerPrefs and
 * make the row reload it. SaveCards writes the cards' prefs, and each test does this before it
 * opens the cards menu.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.DailyReward;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.Garage;
using WelbeVel.GemMine;
using WelbeVel.Hub;
using WelbeVel.Serialize;
using WelbeVel.SpinTheWheel;
using WelbeVel.Tools;
using WelbeVel.UI;
using Xunit;
using Program = Example.Program;

namespace Tests
{
	public class RewardTests
	{
		/// <summary>
		/// A new start of the app: the game's per-session statics are as at launch (unless the daily
		/// row was already shown this session), the gem mine's counts are back at zero as in the cleared
		/// prefs.
		/// </summary>
		static void Start(bool rowShown = false)
		{
			// Handlers that a previous test's UI left on this static event are dropped, so a test
			// that inspects the invocation list sees only handlers added since this start.
			DailyRewardModel.OnRewardClaimed = null;
			// The row tests pass false and expect the row to open on its own within a second; the
			// card, gem mine and wheel tests pass true and open their own menus instead.
			Game.Start(rowShown);
			// The counts are zeroed through the public mutators rather than by writing prefs: the
			// current gem count is subtracted, and the negative of the reward count is added, so
			// 75 gems minus 75 leaves 0.
			GemMineCollectedGems.SubtractCollectedGem(GemMineCollectedGems.CollectedGems);
			GemMineCollectedGems.AddCollectedReward(-GemMineCollectedGems.CollectedRewards);
		}

		/// <summary>
		/// GetComponent looks only on the menu's root object, so T must sit there; it also finds
		/// the component while the menu is closed, which several tests rely on before opening it.
		/// </summary>
		static T InMenu<T>(string id) where T : Component
		{
			return MenuManager.Instance.GetMenuInfo(id).MenuRect.GetComponent<T>();
		}

		static DailyRewardsUI.RewardsSaveData SavedRow()
		{
			// Each call builds a new object from the JSON under the key that SaveRow writes, so
			// edits to a returned copy reach the row only once they are passed to SaveRow.
			return SerializeToString.JsonDeserializeFromString<DailyRewardsUI.RewardsSaveData>(SecurePlayerPrefs.GetString("DailyRewardsUI"));
		}

		/// <summary>
		/// Saves the row's data, with the next unlock at unlockTime, and has the row read it.
		/// </summary>
		static void SaveRow(DailyRewardsUI.RewardsSaveData data, DateTime unlockTime)
		{
			// The unlock time is stored as ticks and compared with UTC now. A time in the past,
			// such as UtcNow minus one second, makes the next slot due, while a time an hour ahead
			// keeps it locked.
			data.LastUnlockTime = unlockTime.Ticks;
			SecurePlayerPrefs.SetString("DailyRewardsUI", SerializeToString.JsonSerializeToString(data));
			// Without this Load the menu keeps the state it read earlier, and the edited prefs
			// have no effect.
			InMenu<DailyRewardsUI>("DailyRewards").Load();
		}

		#region Daily reward row
		[Fact]
		public void DailyRow_OpensAtStart_SlotIsClaimed_NextSlotUnlocksADayLater()
		{
			Start();
			EngineLoop.Run(1f);
			Assert.True(MenuManager.Instance.GetMenuInfo("DailyRewards").MenuRect.gameObject.activeSelf);
			int gold = Account.Instance.HardCurrency;

			Assert.True(Program.Click("DailyClaimButton"));
			EngineLoop.Run(3f);
			Assert.Equal(gold + 10, Account.Instance.HardCurrency);
			DailyRewardsUI.RewardsSaveData saved = SavedRow();
			Assert.Equal(RewardState.Collected, saved.GenerateRewards[0].State);
			Assert.Equal(RewardState.Locked, saved.GenerateRewards[1].State);
			Assert.Null(GameObject.Find("DailyClaimButton"));

			// Moving the unlock one second into the past and then closing and reopening the menu
			// makes the row check its state again: slot 1 is saved as UnLocked and the claim
			// button reappears.
			SaveRow(saved, DateTime.UtcNow.AddSeconds(-1));
			Program.Click("DailyRewardsBackButton");
			Program.Click("DailyRewardsButton");
			Assert.Equal(RewardState.UnLocked, SavedRow().GenerateRewards[1].State);
			Assert.NotNull(GameObject.Find("DailyClaimButton"));
		}

		[Fact]
		public void DailyRow_UnlocksOneSlotOnlyOnceItsTimeHasPassed_AndUnclaimedSlotsStayOpen()
		{
			Start();
			DailyRewardsUI rewardsUI = InMenu<DailyRewardsUI>("DailyRewards");
			DailyRewardsUI.RewardsSaveData saved = SavedRow();
			Assert.Equal(RewardState.UnLocked, saved.GenerateRewards[0].State);

			// With the unlock an hour away the check still returns true, yet slot 1 stays Locked.
			SaveRow(saved, DateTime.UtcNow.AddHours(1));
			Assert.True(rewardsUI.CheckRewardsState());
			Assert.Equal(RewardState.Locked, SavedRow().GenerateRewards[1].State);

			// Days away unlock one slot only, and the next unlock is a day from now.
			SaveRow(saved, DateTime.UtcNow.AddDays(-3));
			Assert.True(rewardsUI.CheckRewardsState());
			saved = SavedRow();
			// Slot 0 was never claimed, so it keeps its UnLocked state next to the newly opened
			// slot 1; only the first three states are compared.
			Assert.Equal(new[] { RewardState.UnLocked, RewardState.UnLocked, RewardState.Locked }, Array.ConvertAll(saved.GenerateRewards, r => r.State)[0..3]);
			// The new unlock time must lie between 23.9 and 24 hours ahead of now; the lower bound
			// leaves room for the time the test itself takes.
			Assert.InRange(new DateTime(saved.LastUnlockTime) - DateTime.UtcNow, TimeSpan.FromHours(23.9), TimeSpan.FromHours(24));
		}

		[Fact]
		public void DailyRow_AllCollected_NewSetIsGenerated_AndItsFirstSlotOpensWhenTheDayHasPassed()
		{
			Start();
			DailyRewardsUI rewardsUI = InMenu<DailyRewardsUI>("DailyRewards");
			DailyRewardsUI.RewardsSaveData saved = SavedRow();
			foreach(GeneratedRewardSaveData reward in saved.GenerateRewards)
			{
				reward.State = RewardState.Collected;
			}

			SaveRow(saved, DateTime.UtcNow.AddHours(1));
			// With every slot collected and the unlock an hour away, the check returns false, yet
			// a new set is already saved: Day moves to 6, all six slots are Locked, and their
			// amounts run from 10 to 50 and then 2.
			Assert.False(rewardsUI.CheckRewardsState());
			saved = SavedRow();
			Assert.Equal(6, saved.Day);
			Assert.All(saved.GenerateRewards, r => Assert.Equal(RewardState.Locked, r.State));
			Assert.Equal(new[] { 10, 20, 30, 40, 50, 2 }, Array.ConvertAll(saved.GenerateRewards, r => r.ItemAmount));

			foreach(GeneratedRewardSaveData reward in saved.GenerateRewards)
			{
				reward.State = RewardState.Collected;
			}
			SaveRow(saved, DateTime.UtcNow.AddSeconds(-1));
			// Collecting the whole new set with the unlock in the past makes another set: Day goes
			// from 6 to 12, one step of six per set, and the first slot opens at once.
			Assert.True(rewardsUI.CheckRewardsState());
			saved = SavedRow();
			Assert.Equal(12, saved.Day);
			Assert.Equal(RewardState.UnLocked, saved.GenerateRewards[0].State);
		}

		[Fact]
		public void DailyRow_LockedSlotIgnoresClicks_LastSlotGrantsSpecialPowersAndANewSetFollows()
		{
			Start();
			DailyRewardsUI.RewardsSaveData saved = SavedRow();
			for(int i = 0; i < 5; i++)
			{
				saved.GenerateRewards[i].State = RewardState.Collected;
			}
			SaveRow(saved, DateTime.UtcNow.AddHours(1));
			EngineLoop.Run(1f);
			Assert.True(MenuManager.Instance.GetMenuInfo("DailyRewards").MenuRect.gameObject.activeSelf);

			DailyRewardCollectButton final = GameObject.Find("DailyFinalSlot").GetComponent<DailyRewardCollectButton>();
			Assert.Equal(RewardState.Locked, final.CurrentState);
			// The listener is invoked directly instead of through Program.Click, so the test
			// checks the slot's own response to a click while Locked, which must grant no Repair
			// power.
			final.Buttons[0].onClick.Invoke();
			EngineLoop.Run(1f);
			Assert.Equal(0, Account.Instance.SpecialPowerAmounts[SpecialType.Repair]);

			saved = SavedRow();
			SaveRow(saved, DateTime.UtcNow.AddSeconds(-1));
			Program.Click("DailyRewardsBackButton");
			Program.Click("DailyRewardsButton");
			Assert.Equal(RewardState.UnLocked, final.CurrentState);
			Assert.True(Program.Click("DailyClaimButton"));
			EngineLoop.Run(1f);
			// Claiming the sixth slot grants 2 Repair and, as in the all-collected case, starts a
			// new set at Day 6, which puts the slot found before the menu closed back to Locked.
			Assert.Equal(2, Account.Instance.SpecialPowerAmounts[SpecialType.Repair]);
			Assert.Equal(6, SavedRow().Day);
			Assert.Equal(RewardState.Locked, final.CurrentState);
		}

		[Fact]
		public void DailyRow_SetToCloseAfterAClaim_ClosesWithARewardPoolLargerThanTheRow()
		{
			Start();
			DailyRewardsUI rewardsUI = InMenu<DailyRewardsUI>("DailyRewards");
			rewardsUI.CloseWindowAfterClaim = true;
			// Appending a duplicate of the first pool entry makes the random pool one entry
			// longer; the claim and the window closing after it must still work.
			rewardsUI.DailyRewardsData.RandomRewards.Add(rewardsUI.DailyRewardsData.RandomRewards[0]);
			EngineLoop.Run(1f);

			Assert.True(Program.Click("DailyClaimButton"));
			EngineLoop.Run(4f);
			Assert.Equal(RewardState.Collected, SavedRow().GenerateRewards[0].State);
			Assert.False(MenuManager.Instance.GetMenuInfo("DailyRewards").MenuRect.gameObject.activeSelf);
		}
		#endregion

		#region Daily reward cards
		/// <summary>
		/// The cards' saved progress, as a past session left it: the day reached, when it was
		/// counted, and the cards claimed.
		/// </summary>
		static void SaveCards(int day, DateTime counted, params bool[] claimed)
		{
			// The day and the time go to plain PlayerPrefs; only the claimed flags use
			// SecurePlayerPrefs, serialized as XML rather than the JSON used for the row.
			PlayerPrefs.SetInt("REWARDED_DAY_PREFIX", day);
			// The time is formatted with the en-GB culture, day before month, so the stored text
			// does not depend on the culture of the machine running the tests.
			PlayerPrefs.SetString("LAST_REWARDED_TIME_PREFIX", counted.ToString(CultureInfo.CreateSpecificCulture("en-GB")));
			SecurePlayerPrefs.SetString("claimedRewards", SerializeToString.XmlSerializeToString(claimed));
		}

		static bool[] CardsClickable()
		{
			// GameObject.Find returns only active objects, so the cards menu must be open; the
			// result gives each card's Interactable flag for cards 1 to 3, in that order.
			return Array.ConvertAll(new[] { "DailyCard1", "DailyCard2", "DailyCard3" }, n => GameObject.Find(n).GetComponent<UIButton>().Interactable);
		}

		[Fact]
		public void DailyCards_TodaysCardIsClaimedOnce_AndGrantsItsMoney()
		{
			Start(true);
			Program.Click("DailyCardsButton");
			Assert.Equal(new[] { true, false, false }, CardsClickable());

			Assert.True(Program.Click("DailyCard1"));
			Assert.Equal(500, Account.Instance.SoftCurrency);
			Assert.Equal(new[] { false, false, false }, CardsClickable());
			Program.Click("DailyCard1");
			Assert.Equal(500, Account.Instance.SoftCurrency);
		}

		[Fact]
		public void DailyCards_ANewDayAddsACard_TheSameDayDoesNot_AndClaimAllTakesTheDueCardsThenCloses()
		{
			Start(true);
			// Day 1 counted today: opening the menu on the same day adds no card, so only card 1
			// is due.
			SaveCards(1, DateTime.Now, false, false, false);
			Program.Click("DailyCardsButton");
			Assert.Equal(new[] { true, false, false }, CardsClickable());

			Start(true);
			// Each scenario restarts and writes its prefs before the menu opens. Counted a day
			// ago, the next opening moves the day to 2 and makes card 2 due as well.
			SaveCards(1, DateTime.Now.AddDays(-1), false, false, false);
			Program.Click("DailyCardsButton");
			Assert.Equal(new[] { true, true, false }, CardsClickable());
			Assert.Equal(2, PlayerPrefs.GetInt("REWARDED_DAY_PREFIX"));

			// Claim All takes both due cards, 500 soft currency from card 1 and 10 hard currency
			// from card 2. It then disables itself and returns to the main menu once 1.1 seconds
			// of frames have run.
			Assert.True(Program.Click("ClaimAllButton"));
			Assert.Equal(500, Account.Instance.SoftCurrency);
			Assert.Equal(10, Account.Instance.HardCurrency);
			Assert.False(GameObject.Find("ClaimAllButton").GetComponent<UIButton>().Interactable);
			EngineLoop.Run(1.1f);
			Assert.Equal("MainMenu", MenuManager.Instance.CurrentMenuName);
		}

		[Fact]
		public void DailyCards_AfterTheLastCardOrAMissedDay_TheSetStartsAgainOnlyWhenSetTo()
		{
			Start(true);
			// All three cards were claimed on the last day: by default the next day leaves every
			// card disabled and the day at 3.
			SaveCards(3, DateTime.Now.AddDays(-1), true, true, true);
			Program.Click("DailyCardsButton");
			Assert.Equal(new[] { false, false, false }, CardsClickable());
			Assert.Equal(3, PlayerPrefs.GetInt("REWARDED_DAY_PREFIX"));

			Start(true);
			SaveCards(3, DateTime.Now.AddDays(-1), true, true, true);
			// The flag is set on the menu before it opens, so the opening already takes it into
			// account.
			InMenu<DailyRewardMediator>("DailyCards").ResetAfterMaxDays = true;
			Program.Click("DailyCardsButton");
			Assert.Equal(new[] { true, false, false }, CardsClickable());

			Start(true);
			// Day 2 with three days missed: with ResetAfterAbscence set, the set starts again and
			// the saved day goes back to 1.
			SaveCards(2, DateTime.Now.AddDays(-3), true, false, false);
			InMenu<DailyRewardMediator>("DailyCards").ResetAfterAbscence = true;
			Program.Click("DailyCardsButton");
			Assert.Equal(new[] { true, false, false }, CardsClickable());
			Assert.Equal(1, PlayerPrefs.GetInt("REWARDED_DAY_PREFIX"));
		}

		[Fact]
		public void DailyCards_AfterTheMenuSceneLoadsAgain_AClaimUpdatesTheNewCardsWithoutErrors()
		{
			Start(true);
			Program.Click("DailyCardsButton");
			DailyRewardUI first = InMenu<DailyRewardUI>("DailyCards");
			// Before the scene reload, exactly one handler on the static event belongs to the
			// first UI.
			Assert.Single(DailyRewardModel.OnRewardClaimed.GetInvocationList(), d => d.Target == first);
			SceneManager.LoadScene("GUI");
			EngineLoop.Run(1f);
			string errors = string.Empty;
			Application.LogCallback log = (message, stack, type) =>
			{
				if(type == LogType.Exception || type == LogType.Error)
				{
					errors += message + stack;
				}
			};
			// The log handler is attached only around the two clicks, so an error or exception
			// logged by the claim in the reloaded scene fails the test.
			Application.logMessageReceived += log;
			Program.Click("DailyCardsButton");
			Program.Click("DailyCard1");
			Application.logMessageReceived -= log;

			Assert.Equal(string.Empty, errors);
			// After the claim no handler targets the first UI, while the new cards still take the
			// claim.
			Assert.DoesNotContain(DailyRewardModel.OnRewardClaimed.GetInvocationList(), d => ReferenceEquals(d.Target, first));
			Assert.Equal(500, Account.Instance.SoftCurrency);
			Assert.Equal(new[] { false, false, false }, CardsClickable());
		}

		[Fact]
		public void DailyCards_TheShipCardUnlocksItsTankInTheGarage()
		{
			Start(true);
			SaveCards(2, DateTime.Now.AddDays(-1), true, true, false);
			Program.Click("DailyCardsButton");
			// The garage is reached through ItemSelect's instance named "Shop" and cast to
			// GarageMenu. The Leopard tank starts locked and is unlocked by claiming card 3, which
			// is due once days 1 and 2 are claimed.
			GarageMenu garage = (GarageMenu)ItemSelect<GaragePlayer>.GetInstance("Shop");
			GaragePlayer leopard = garage.Items.Find(t => t.ShipID == "Leopard");
			Assert.False(leopard.ShipStats.Unlocked);

			Assert.True(Program.Click("DailyCard3"));
			Assert.True(leopard.ShipStats.Unlocked);
		}
		#endregion

		#region Gem mine
		[Fact]
		public void GemMine_GemsCountTowardTheNextTarget_AndAReachedBoxIsClaimedOnce()
		{
			Start(true);
			Program.Click("GemMineButton");
			Text next = GameObject.Find("GemMineNextRewardText").GetComponent<Text>();
			// The label ends with count/target: 0 gems show 0/70, and after 75 gems the label
			// moves to the next step, 75/140, without the menu being reopened.
			Assert.EndsWith(" 0/70", next.text);
			GemMineCollectedGems.AddCollectedGem(75);
			Assert.EndsWith(" 75/140", next.text);

			GemMineCollectButton box1 = GameObject.Find("GemMineBox1").GetComponent<GemMineCollectButton>();
			GemMineCollectButton box2 = GameObject.Find("GemMineBox2").GetComponent<GemMineCollectButton>();
			Assert.Equal(RewardState.UnLocked, box1.CurrentState);
			Assert.Equal(RewardState.Locked, box2.CurrentState);
			Assert.Equal("140", box2.GemAmountText.text);
			Assert.Equal("50", box1.ItemAmountText.text);
			int gold = Account.Instance.HardCurrency;

			// Clicking the Locked second box is allowed but changes nothing. The first box,
			// reached at 75 gems, becomes Collected, and after three seconds of frames the hard
			// currency has risen by 60 and one reward is counted.
			Assert.True(Program.Click("GemMineBoxButton2"));
			Assert.True(Program.Click("GemMineBoxButton1"));
			Assert.Equal(RewardState.Collected, box1.CurrentState);
			EngineLoop.Run(3f);
			Assert.Equal(gold + 60, Account.Instance.HardCurrency);
			Assert.Equal(1, GemMineCollectedGems.CollectedRewards);
			Assert.Equal(RewardState.Locked, box2.CurrentState);
		}

		[Fact]
		public void GemMine_NextTargetIsTheNextStepOf70_CappedAtTheJackpot_AndTheCountStaysAtOrAboveZero()
		{
			Start(true);
			int[] gems = { 0, 3, 50, 69, 70, 139, 140, 250, 280, 400 };
			int[] targets = { 70, 70, 70, 70, 140, 140, 210, 280, 280, 280 };
			// Targets are the next multiple of 70 above the count, up to 280: 69 gives 70, exactly
			// 70 already gives 140, 250 gives 280, and 280 or 400 stay at 280.
			Assert.Equal(targets, Array.ConvertAll(gems, GemMineCollectedGems.GetNextRequiredGems));

			GemMineCollectedGems.AddCollectedGem(69);
			// Box 0 can be unlocked from 70 gems, so 69 is one short, while box 1 is still out of
			// reach at 70.
			Assert.False(GemMineCollectedGems.CanUnlock(0));
			GemMineCollectedGems.AddCollectedGem(1);
			Assert.True(GemMineCollectedGems.CanUnlock(0));
			Assert.False(GemMineCollectedGems.CanUnlock(1));
			// Subtracting 100 from 70 clamps the count at zero, both in memory and in the stored
			// CollectedGems pref.
			GemMineCollectedGems.SubtractCollectedGem(100);
			Assert.Equal(0, GemMineCollectedGems.CollectedGems);
			Assert.Equal(0, SecurePlayerPrefs.GetInt("CollectedGems"));
		}

		[Fact]
		public void GemMine_LockedOrCollectedBoxIgnoresClicks_AndTheGemJumpsToItsTargetThenHides()
		{
			Start(true);
			Program.Click("GemMineButton");
			GemMineCollectButton box = GameObject.Find("GemMineBox2").GetComponent<GemMineCollectButton>();
			int clicks = 0;
			// Counting OnClick calls shows whether a click gets through; both the Locked and the
			// Collected state must keep the count at zero.
			box.OnClick = () => clicks++;
			box.Setstate(RewardState.Locked);
			Program.Click("GemMineBoxButton2");
			Assert.True(box.LockImage.gameObject.activeSelf);
			box.Setstate(RewardState.Collected);
			Program.Click("GemMineBoxButton2");
			Assert.Equal(0, clicks);
			Assert.True(box.CollectedText.gameObject.activeSelf);

			GemItemUI gem = GameObject.Find("GemMineGem").GetComponent<GemItemUI>();
			gem.SetActive(true);
			EngineLoop.Run(1.1f);
			Assert.Equal(Vector3.one, gem.GemImage.transform.localScale);
			// After about a second of frames the activated gem is at full scale. A 0.5 second jump
			// is still playing right after the call and has finished after 0.6 seconds, with the
			// gem image on the box and disabled.
			gem.DoJumpFx(box.transform, 0.5f);
			Assert.True(gem.IsPlaying());
			EngineLoop.Run(0.6f);
			Assert.False(gem.IsPlaying());
			Assert.Equal(box.transform.position, gem.GemImage.transform.position);
			Assert.False(gem.GemImage.enabled);
		}

		[Fact]
		public void GemMine_ABoxWithoutItsOptionalGlowStillTakesItsState()
		{
			Start(true);
			GemMineCollectButton box1 = InMenu<GemMineBuilding>("GemMine").CollectButtons[0];
			// Glow is cleared before the menu opens, so the state change at 75 gems runs with no
			// glow set.
			box1.Glow = null;
			Program.Click("GemMineButton");
			GemMineCollectedGems.AddCollectedGem(75);

			Assert.Equal(RewardState.UnLocked, box1.CurrentState);
			Assert.False(box1.LockImage.gameObject.activeSelf);
		}
		#endregion

		#region Spin the wheel
		[Fact]
		public void Wheels_SwitchBetweenDailyAndPremium_AndAVideoGivesAFreeSpin()
		{
			Start(true);
			Program.Click("SpinTheWheelButton");
			ChangeSpinType wheels = InMenu<ChangeSpinType>("SpinTheWheel");

			// Each change flips between the daily and premium wheels over two seconds of frames.
			// On the premium side the sign shows the premium sprite and the spin button is
			// disabled.
			Assert.True(Program.Click("ChangeWheelButton"));
			EngineLoop.Run(2f);
			Assert.False(wheels.FreeWheel.activeSelf);
			Assert.True(wheels.IAPWheel.activeSelf);
			Assert.Same(wheels.IAPSpinSign, wheels.Sign.sprite);
			Assert.False(wheels.SpinBtn.Interactable);

			Assert.True(Program.Click("ChangeWheelButton"));
			EngineLoop.Run(2f);
			Assert.True(wheels.FreeWheel.activeSelf);
			Assert.False(wheels.SpinBtn.Interactable);

			// Back on the daily wheel the spin button stays disabled until the free-spin video
			// grants one spin, which enables it.
			Assert.True(Program.Click("FreeSpinButton"));
			EngineLoop.Run(0.5f);
			Assert.Equal(1, wheels.FreeWheelScript.SpinCount);
			Assert.True(wheels.SpinBtn.Interactable);
		}

		[Fact]
		public void Wheels_ChangeButtonWaitsForTheFlip_AndBackReturnsToTheDailyWheelAtOnce()
		{
			Start(true);
			Program.Click("SpinTheWheelButton");
			ChangeSpinType wheels = InMenu<ChangeSpinType>("SpinTheWheel");
			Program.Click("ChangeWheelButton");
			// The change button is disabled while the flip runs and enabled again once it is done.
			Assert.False(wheels.ChangeWheelBtn.Interactable);
			EngineLoop.Run(2f);
			Assert.True(wheels.ChangeWheelBtn.Interactable);

			// Back restores the daily wheel without any frames being run: its object and script
			// are on, the premium ones are off, the daily sign is shown and the main menu is
			// current.
			Program.Click("SpinBackButton");
			Assert.True(wheels.FreeWheel.activeSelf);
			Assert.False(wheels.IAPWheel.activeSelf);
			Assert.True(wheels.FreeWheelScript.enabled);
			Assert.False(wheels.IAPWheelScript.enabled);
			Assert.Same(wheels.DailySpinSign, wheels.Sign.sprite);
			Assert.Equal("MainMenu", MenuManager.Instance.CurrentMenuName);
		}
		#endregion
	}
}
