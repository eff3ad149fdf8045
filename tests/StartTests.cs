/*
 * Checks the state a plain Game.Start leaves: the main menu current and active, the missions menu
 * hidden, mission 1 selected, the account and database singletons created, and the loading overlay
 * off.
 */
using WelbeVel.LoadingScreen;
using WelbeVel.UI;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstSceneWakesAndOpensTheStartupMenu()
		{
			Game.Start();

			Assert.Equal("MainMenu", MenuManager.Instance.CurrentMenuName);
			Assert.True(MenuManager.Instance.GetMenuInfo("MainMenu").MenuRect.gameObject.activeSelf);
			Assert.False(MenuManager.Instance.GetMenuInfo("Missions").MenuRect.gameObject.activeSelf);
			Assert.Equal(1, LoadInScenes.Instance.CurrentMission);
			Assert.NotNull(Account.Instance);
			Assert.NotNull(Database.Instance);
			Assert.False(LoadingScreen.Instance.OverLay.activeSelf);
		}
	}
}
