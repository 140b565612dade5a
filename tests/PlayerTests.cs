/*
 * Checks that Player saves only its ten best scores across a reload, that the CPU level chosen in
 * the menu reaches the match, and that no-ads is bought only when BillingService answers paid.
 */
using System.Linq;
using Billing;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void PlayerKeepsItsTopTenBestFirstAcrossAReload()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		var player = new Player();
		player.Init();
		player.SetName("Ann");
		// Twelve scores are added and only the ten best are kept, so 50 and 100 drop out.
		foreach (var points in new[] { 300, 1200, 50, 900, 600, 1500, 100, 2400, 1800, 2100, 2700, 150 })
			Player.TryAddHighscore(points);
		// The reset between writing and reading makes the new Player read the saved scores.
		EngineHost.Reset();

		var highscores = new Player().GetHighscores();
		Assert.Equal(new uint[] { 2700, 2400, 2100, 1800, 1500, 1200, 900, 600, 300, 150 }, highscores.Select(h => h.points));
		Assert.All(highscores, h => Assert.Equal("Ann", h.nick));
		Assert.NotEqual("", PlayerPrefs.GetString(_g.pref_deviceID));
	}

	[Fact]
	public void CPULevelChosenInTheMenuIsReadByTheMatchAfterTheSceneSwitch()
	{
		var log = Game.Start();
		Game.Run("wait 1");
		Game.Tap("text=\"START\"");
		Game.Run("wait 1");
		Game.Tap("text=\"HARD\"");
		Game.RunUntil(() => Application.loadedLevelName == "SinglePlayer");
		Game.Run("wait 0.1");
		Assert.Contains("AI: Hard", log.ToString());
	}

	[Fact]
	public void NoAdsIsBoughtOnlyWhenTheStoreAnswersPaid()
	{
		bool? answer = null;
		Game.Start();
		Plugins.BuyNoAds(paid => answer = paid);
		// The answer is already false when BuyNoAds returns.
		Assert.False(answer);
		Assert.True(Plugins.ShouldShowAds());

		var log = Game.Start();
		Game.Run("wait 1");
		// The paid answer is set only around the tap and cleared in finally, so later tests see an
		// unpaid store.
		BillingService.SetPaidForTest(_g.iap_no_ads, true);
		try
		{
			Game.Tap("text=\"NO ADS\"");
		}
		finally
		{
			BillingService.SetPaidForTest(_g.iap_no_ads, false);
		}
		Assert.Contains("COMPLETITION: True", log.ToString());
		Assert.False(Plugins.ShouldShowAds());
		Assert.DoesNotContain("NO ADS", Game.Screen());
		Assert.Contains("banner YOUR_ADMOB_BANNER_UNIT_ID hidden", log.ToString());
	}
}
