using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the game as the example does, on a clean engine.
	/// </summary>
	public static class Game
	{
		public static void Start(bool dailyRowShown = true)
		{
			EngineLoop.ResetAll();
			// A new start of the app: the ad bridge makes its handler objects anew.
			typeof(Adunion4Unity).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			// The daily reward row pops up once a process; tests of other jobs start after it.
			WelbeVel.DailyReward.DailyRewardInitialize._showOnlyOnes = dailyRowShown;
			Example.GameScenes.Register();
			SceneManager.LoadScene("GUI");
			EngineLoop.Run(1f);
		}
	}
}
