/*
 * Drives the game through whole play sessions and checks what the result screens, account balances
 * and saved progress show afterwards. Each test calls Game.Start, reaches a battle through helpers
 * that press buttons and advance the engine loop by fixed seconds, then raises a win, loss or wave
 * outcome directly through event calls. Shown turns a result label into an integer so displayed
 * rewards can be compared with the change in Account currencies. Progress tests skip the interface
 * and call Complete, which sets campaign, mission, difficulty and daily flag before reporting
 * completion. Endless and daily mission tests reuse the same pattern with their own menus and
 * saved keys.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.UI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// After a battle: the finish screens and progress, endless mode and the daily
	/// missions.
	/// </summary>
	public class ResultTests
	{
		/// <summary>
		/// Starts a campaign mission as the mission select does, through the loading screen.
		/// </summary>
		static void StartMission(int mission, int difficulty)
		{
			// Mission and difficulty are set before StartScenes runs; three seconds cover the
			// loading screen so StartBattle can be pressed, and one more second lets the battle
			// begin.
			EventManager.SetMission(mission);
			EventManager.SetDifficulty(difficulty);
			LoadInScenes.Instance.StartScenes();
			EngineLoop.Run(3f);
			Assert.True(Example.Program.Click("StartBattle"));
			EngineLoop.Run(1f);
		}

		/// <summary>
		/// The mission is won (as its objectives report it) and the finish screen has counted up.
		/// </summary>
		static void WinMission()
		{
			// Eight seconds cover the finish screen's count-up, so labels read afterwards hold
			// their final values.
			MissionEvents.MissionComplete();
			EngineLoop.Run(8f);
		}

		/// <summary>
		/// Plays the mission again from its finish screen, through the loading screen.
		/// </summary>
		static void Replay()
		{
			Assert.True(Example.Program.Click("RestartMissionButton"));
			EngineLoop.Run(3f);
			// Unlike the restart press, this result is not asserted, so a missing StartBattle does
			// not fail the helper.
			Example.Program.Click("StartBattle");
			EngineLoop.Run(1f);
		}

		static int Shown(string label)
		{
			// Drops a leading "+ " or "- " before parsing, so "+ 500" and "- 20" give 500 and 20
			// and the sign is lost; any other text makes int.Parse throw.
			return int.Parse(GameObject.Find(label).GetComponent<Text>().text.Replace("+ ", "").Replace("- ", ""));
		}

		static bool Loaded(string scene)
		{
			return SceneManager.GetSceneByName(scene).isLoaded;
		}

		[Fact]
		public void VictoryCreditsTheRewardOnceSavesProgressAndNextLoadsTheNextMission()
		{
			Game.Start();
			StartMission(1, 0);
			// Balances are taken after the battle starts, so the comparisons below see only what
			// the finish screen credits.
			int cash = Account.Instance.SoftCurrency;
			int gold = Account.Instance.HardCurrency;

			WinMission();

			Assert.True(GameObject.Find("MissionComplete").activeInHierarchy);
			Assert.Equal(500, Shown("MissionCompleteRewardCash"));
			// The balance rising by exactly the shown total means the reward was credited once,
			// not again by a later step.
			Assert.Equal(cash + Shown("MissionCompleteTotalCash"), Account.Instance.SoftCurrency);
			Assert.Equal(gold + Shown("MissionCompleteTotalGold"), Account.Instance.HardCurrency);
			// Winning mission 1 stores 2 as the completed level, and Completed1Difficulty0 follows
			// the pattern Completed{mission}Difficulty{difficulty}.
			Assert.Equal(2, SecurePlayerPrefs.GetInt("completedLevel"));
			Assert.Equal(1, PlayerPrefs.GetInt("Completed1Difficulty0"));

			// The video adds copies of the mission reward: one (2x) or four (5x), as its label says.
			cash = Account.Instance.SoftCurrency;
			// With a 500 reward, the 5x label expects a rise of 4 × 500 = 2000, any other label
			// 500.
			int copies = GameObject.Find("Text").GetComponent<Text>().text == "ADS 5X REWARD" ? 4 : 1;
			Assert.True(Example.Program.Click("MissionCompleteVideoButton"));
			EngineLoop.Run(3f);
			Assert.Equal(cash + copies * 500, Account.Instance.SoftCurrency);

			Assert.True(Example.Program.Click("NextMissionButton"));
			EngineLoop.Run(3f);
			Assert.True(Loaded("Mission2"));
			// The next mission replaces Mission1 instead of loading beside it.
			Assert.False(Loaded("Mission1"));
		}

		[Fact]
		public void DefeatShowsTheRetryAndMenuButtonsAndAbortReturnsToTheMenu()
		{
			Game.Start();
			StartMission(1, 0);
			int cash = Account.Instance.SoftCurrency;
			MissionEvents.MissionFail();
			EngineLoop.Run(8f);

			Assert.True(GameObject.Find("MissionFailed").activeInHierarchy);
			// A defeat still credits the failed screen's total cash.
			Assert.Equal(cash + Shown("MissionFailedTotalCash"), Account.Instance.SoftCurrency);
			// The default of 1 lets an absent key pass as well, so the check only rules out stored
			// progress.
			Assert.Equal(1, SecurePlayerPrefs.GetInt("completedLevel", 1));
			Assert.True(Example.Program.Click("RetryMissionButton"));
			EngineLoop.Run(3f);
			Assert.True(Loaded("Mission1"));

			Example.Program.Click("StartBattle");
			bool aborted = false;
			MissionEvents.OnAbort += () => aborted = true;
			Assert.True(Example.Program.Click("AbortMissionButton"));
			EngineLoop.Run(3f);
			Assert.True(aborted);
			Assert.True(Loaded("GUI"));
			Assert.False(Loaded("Mission1"));
		}

		[Fact]
		public void RewardDependsOnTheDifficultyAndAReplayPaysHalfWithoutGold()
		{
			Game.Start();
			StartMission(4, 1);
			WinMission();
			// Mission 4 on difficulty 1 shows 750 cash and 10 gold, against 500 cash for mission 1
			// on difficulty 0.
			Assert.Equal(750, Shown("MissionCompleteRewardCash"));
			Assert.Equal(10, Shown("MissionCompleteRewardGold"));

			Replay();
			WinMission();
			// The replay halves 750 to 375 and shows no gold.
			Assert.Equal(375, Shown("MissionCompleteRewardCash"));
			Assert.Equal(0, Shown("MissionCompleteRewardGold"));
		}

		[Fact]
		public void ASpecialMissionFromTheMainMenuPaysItsFirstClearInFullAndRestartsAlone()
		{
			Game.Start();
			Assert.True(Example.Program.Click("SpecialMissionButton"));
			EngineLoop.Run(3f);
			Assert.True(Example.Program.Click("StartBattle"));
			EngineLoop.Run(1f);
			// Special missions are won through ExternalCompleteMission instead of MissionComplete.
			MissionEvents.ExternalCompleteMission();
			EngineLoop.Run(8f);

			Assert.True(GameObject.Find("MissionComplete").activeInHierarchy);
			Assert.Equal(1000, Shown("MissionCompleteRewardCash"));
			Assert.Equal(5, Shown("MissionCompleteRewardGold"));

			Replay();
			// After a restart exactly one SpecialMission object exists.
			Assert.Single(UnityEngine.Object.FindObjectsOfType<SpecialMission>());
		}

		[Fact]
		public void ASkippedFirstPlayLeavesTheNextReplayItsHalfReward()
		{
			Game.Start();
			StartMission(1, 0);
			Assert.True(Example.Program.Click("SkipMissionButton"));
			EngineLoop.Run(8f);
			Replay();
			WinMission();
			// 250 is half of mission 1's 500, so the skipped first play counts as played and the
			// replay gets the halved reward.
			Assert.Equal(250, Shown("MissionCompleteRewardCash"));
		}

		/// <summary>
		/// Progress as LevelManager keeps it when a mission is reported complete.
		/// </summary>
		static void Complete(int mission, int difficulty, bool daily = false)
		{
			// Campaign follows the mission number: 1–3 give 0, 4–10 give 1, 11 and above give 2;
			// mission 4 gives 1.
			EventManager.SetCampain(mission < 4 ? 0 : mission < 11 ? 1 : 2);
			EventManager.SetMission(mission);
			EventManager.SetDifficulty(difficulty);
			LoadInScenes.Instance.isDailyMission = daily;
			EventManager.MissionComplete();
		}

		[Fact]
		public void OnlyTheHighestMissionUnlocksTheNextAndACampaignsLastMissionUnlocksItsDifficulty()
		{
			Game.Start();
			Complete(1, 0);
			Complete(1, 0);
			// Completing mission 1 twice still leaves two unlocked levels.
			Assert.Equal(2, LevelManager.Instance.UnlockedLevels);
			Complete(2, 0);
			Assert.Equal(0, LevelManager.Instance.GetDifficultyUnlocked(1));
			Complete(3, 0);
			Assert.Equal(4, SecurePlayerPrefs.GetInt("completedLevel"));
			// Arguments 1 and 3, both in the range Complete maps to campaign 0, report 1 once
			// mission 3 is done, while 4 from the next range stays 0.
			Assert.Equal(1, LevelManager.Instance.GetDifficultyUnlocked(1));
			Assert.Equal(1, LevelManager.Instance.GetDifficultyUnlocked(3));
			Assert.Equal(0, LevelManager.Instance.GetDifficultyUnlocked(4));

			// A replay on an easier difficulty keeps the harder unlock.
			Complete(3, 1);
			Complete(3, 0);
			// Difficulty 1 raises the value to 2, and the later difficulty 0 clear does not lower
			// it.
			Assert.Equal(2, LevelManager.Instance.GetDifficultyUnlocked(1));

			// A special mission records its own difficulty and leaves the campaign's.
			EventManager.SetSpecialMission(1);
			EventManager.SetDifficulty(0);
			EventManager.MissionComplete();
			Assert.Equal(1, LevelManager.Instance.GetSpecialDifficultyUnlocked(1));
			Assert.Equal(2, LevelManager.Instance.GetDifficultyUnlocked(1));
			Assert.NotEqual(string.Empty, PlayerPrefs.GetString("SpecialDifficultyUnlocked", string.Empty));
		}

		[Fact]
		public void ADailyMissionSavesNoProgress()
		{
			Game.Start();
			// With the daily flag set, unlocked levels, completed level and the per-difficulty key
			// all stay at their starting values.
			Complete(1, 0, true);
			Assert.Equal(1, LevelManager.Instance.UnlockedLevels);
			Assert.Equal(1, SecurePlayerPrefs.GetInt("completedLevel", 1));
			Assert.Equal(0, PlayerPrefs.GetInt("Completed1Difficulty0"));
		}

		/// <summary>
		/// Starts endless mode from the main menu, through the loading screen.
		/// </summary>
		static void StartEndless()
		{
			// MainMenu is made the current menu before its EndlessButton is pressed.
			MenuManager.Instance.OpenMenu("MainMenu");
			Assert.True(Example.Program.Click("EndlessButton"));
			EngineLoop.Run(3f);
			Assert.True(Example.Program.Click("StartBattle"));
			EngineLoop.Run(1f);
		}

		/// <summary>
		/// Sinks every enemy of the wave as they spawn, until the wave is over.
		/// </summary>
		static int SinkTheWave()
		{
			int sunk = 0;
			// At most ten rounds of six seconds, ending early once WaveComplete is current; a wave
			// that never ends stops the loop without failing here, so callers check the menu
			// themselves.
			for(int i = 0; i < 10 && MenuManager.Instance.CurrentMenuName != "WaveComplete"; i++)
			{
				EngineLoop.Run(6f);
				foreach(EndlessAI enemy in UnityEngine.Object.FindObjectsOfType<EndlessAI>())
				{
					// Only living enemies are hit and counted, so an enemy still present from an
					// earlier round is not counted twice.
					if(enemy.GetComponent<Health>().IsAlive())
					{
						enemy.GetComponent<Health>().TakeDamage(10000);
						sunk++;
					}
				}
			}
			// Two more seconds let the wave screen settle before callers read it.
			EngineLoop.Run(2f);
			return sunk;
		}

		[Fact]
		public void EndlessWavesSpawnGrowAndClearWithTheirReward()
		{
			Game.Start();
			StartEndless();
			Assert.True(Loaded("Endless"));
			Assert.Equal(1, EndlessManager.Instance.CurrentWave);
			int cash = Account.Instance.SoftCurrency;

			// The first wave holds two enemies.
			Assert.Equal(2, SinkTheWave());

			Assert.Equal("WaveComplete", MenuManager.Instance.CurrentMenuName);
			// Expected total is 125 + 25 + 200 = 350.
			Assert.Equal(125 + 25 + 2 * 100, Shown("WaveClearedTotalCash"));
			Assert.Equal(cash + Shown("WaveClearedTotalCash"), Account.Instance.SoftCurrency);

			int repairs = 0;
			int videos = 0;
			// Repairs are counted from OnSpecialUsed events of type Repair, and video requests
			// from one exact log message.
			EventManager.GenericDoubleDelegate<SpecialType, int> onRepair = (type, amount) => repairs += type == SpecialType.Repair ? 1 : 0;
			Application.LogCallback onVideo = (message, stack, type) => videos += message == "VideoAdHandler.ShowRewardVideo()" ? 1 : 0;
			EventManager.OnSpecialUsed += onRepair;
			Application.logMessageReceived += onVideo;
			// The handlers are removed in finally so they stop counting after this test, even when
			// an assert fails.
			try
			{
				Assert.True(Example.Program.Click("RepairVideoButton"));
				EngineLoop.Run(1f);
				Assert.Equal(1, repairs);
				Assert.Equal(1, videos);

				Assert.True(Example.Program.Click("NextWaveButton"));
				EngineLoop.Run(1f);
				Assert.True(Example.Program.Click("StartBattle"));
				EngineLoop.Run(6f);
				Assert.Equal(2, EndlessManager.Instance.CurrentWave);
				// Second wave enemies start with 110 health, compared to three decimal places.
				Assert.Equal(110f, UnityEngine.Object.FindObjectOfType<EndlessAI>().GetComponent<Health>().StartHealth, 3);

				// The screen opened again after the second wave: one press asks for one video.
				SinkTheWave();
				Assert.Equal("WaveComplete", MenuManager.Instance.CurrentMenuName);
				Assert.True(Example.Program.Click("RepairVideoButton"));
				EngineLoop.Run(1f);
				Assert.Equal(2, repairs);
				Assert.Equal(2, videos);
			}
			finally
			{
				EventManager.OnSpecialUsed -= onRepair;
				Application.logMessageReceived -= onVideo;
			}
		}

		[Fact]
		public void EndlessOffersOneRepairByVideoThenTheRunEndsWithItsResults()
		{
			Game.Start();
			StartEndless();
			PlayerHealth player = UnityEngine.Object.FindObjectOfType<PlayerHealth>();

			// A lethal hit opens EmergencyRepair within half a second, and the video repair
			// resumes the same first wave.
			player.TakeDamage(100000);
			EngineLoop.Run(0.5f);
			Assert.Equal("EmergencyRepair", MenuManager.Instance.CurrentMenuName);
			Assert.True(Example.Program.Click("RepairWatchAdButton"));
			EngineLoop.Run(1f);
			Assert.True(Example.Program.Click("StartBattle"));
			Assert.NotEqual("EmergencyRepair", MenuManager.Instance.CurrentMenuName);
			Assert.Equal(1, EndlessManager.Instance.CurrentWave);

			// Health is restored so the player survives while the wave is cleared.
			player.RecoverHealth(1000);
			SinkTheWave();
			Assert.True(Example.Program.Click("NextWaveButton"));
			EngineLoop.Run(1f);
			Assert.True(Example.Program.Click("StartBattle"));
			// Cash is taken after the second wave starts, so any payment at the run's end would
			// show below.
			int cash = Account.Instance.SoftCurrency;
			// With the one repair already used, this lethal hit ends the run.
			player.TakeDamage(100000);
			EngineLoop.Run(8f);
			// Each wave was paid at its clear: the end of the run sums them up and pays nothing.
			Assert.Equal("EndofEndless", MenuManager.Instance.CurrentMenuName);
			Assert.Equal(cash, Account.Instance.SoftCurrency);
			Assert.True(Example.Program.Click("EndlessMenuButton"));
			EngineLoop.Run(3f);
			Assert.True(Loaded("GUI"));
			Assert.False(Loaded("Endless"));
		}

		static string ShownText(string label)
		{
			// Raw label text, for values compared as strings.
			return GameObject.Find(label).GetComponent<Text>().text;
		}

		static void OpenDailyMissions()
		{
			// The main menu once the daily reward offer that pops up over it has come.
			EngineLoop.Run(3f);
			// The menu is opened directly and then the daily missions button is pressed.
			MenuManager.Instance.OpenMenu("MainMenu");
			Assert.True(Example.Program.Click("DailyMissionsButton"));
			EngineLoop.Run(0.5f);
		}

		[Fact]
		public void DailyMissionRerolledByVideoPlayedOncePaysDouble()
		{
			Game.Start();
			OpenDailyMissions();
			// The day starts with three rerolls; one reroll shows 2 and stores 2.
			Assert.Equal("3", ShownText("DailyRerolls"));
			Assert.True(Example.Program.Click("DailyReroll1Button"));
			EngineLoop.Run(0.5f);
			Assert.Equal("2", ShownText("DailyRerolls"));
			Assert.Equal(2, SecurePlayerPrefs.GetInt("missionRerolls"));

			// The stored number is one below the scene's: a stored 1 loads "Mission2".
			int mission = SecurePlayerPrefs.GetInt("dailyMission1Number") + 1;
			Assert.True(Example.Program.Click("DailyMission1Button"));
			EngineLoop.Run(3f);
			Assert.True(Loaded("Mission" + mission));
			Assert.True(Example.Program.Click("StartBattle"));
			EngineLoop.Run(1f);
			// Mission 2 begins with a dialogue that holds the game until it is read.
			for(int i = 0; i < 5 && Example.Program.Click("DialogueBox"); i++)
			{
				EngineLoop.Run(1f);
			}
			int cash = Account.Instance.SoftCurrency;
			WinMission();

			// The daily mission doubles the 500 reward to 1000.
			Assert.Equal(2 * 500, Shown("MissionCompleteRewardCash"));
			Assert.Equal(cash + Shown("MissionCompleteTotalCash"), Account.Instance.SoftCurrency);

			// The video adds copies of the doubled reward that the bar shows.
			cash = Account.Instance.SoftCurrency;
			int copies = GameObject.Find("Text").GetComponent<Text>().text == "ADS 5X REWARD" ? 4 : 1;
			Assert.True(Example.Program.Click("MissionCompleteVideoButton"));
			EngineLoop.Run(3f);
			Assert.Equal(cash + copies * 2 * 500, Account.Instance.SoftCurrency);
			// The label then shows the whole sum: with four copies, 5 × 1000 = 5000.
			Assert.Equal((copies + 1) * 2 * 500, Shown("MissionCompleteRewardCash"));
			// A daily mission offers no next mission and leaves the completed level unchanged.
			Assert.Null(GameObject.Find("NextMissionButton"));
			Assert.Equal(1, SecurePlayerPrefs.GetInt("dailyMission1Completed"));
			Assert.Equal(1, SecurePlayerPrefs.GetInt("completedLevel", 1));

			Assert.True(Example.Program.Click("WinMenuButton"));
			EngineLoop.Run(3f);
			OpenDailyMissions();
			Assert.True(GameObject.Find("DailyMission1Done").activeInHierarchy);
			Assert.Null(GameObject.Find("DailyMission2Done"));
		}

		[Fact]
		public void AtUtcMidnightTheDailyMissionsResetWithThreeRerolls()
		{
			Game.Start();
			// The stored reset time is set to today's UTC midnight, already passed, with no
			// rerolls and both missions marked done, so opening the screen must reset all three.
			SecurePlayerPrefs.SetString("tomorrow", DateTime.UtcNow.Date.ToBinary().ToString());
			SecurePlayerPrefs.SetInt("missionRerolls", 0);
			SecurePlayerPrefs.SetInt("dailyMission1Completed", 1);
			SecurePlayerPrefs.SetInt("dailyMission2Completed", 1);

			OpenDailyMissions();

			// After the reset the stored time moves on to the next UTC midnight.
			Assert.Equal(DateTime.UtcNow.Date.AddDays(1), DateTime.FromBinary(long.Parse(SecurePlayerPrefs.GetString("tomorrow"))));
			Assert.Equal(0, SecurePlayerPrefs.GetInt("dailyMission1Completed"));
			Assert.Null(GameObject.Find("DailyMission1Done"));
			Assert.Equal("3", ShownText("DailyRerolls"));
			// The second mission can be rerolled again with the restored rerolls.
			Assert.True(Example.Program.Click("DailyReroll2Button"));
		}
	}
}
