/*
 * Checks the main menu after a fresh Game.Start: the sliding logo, scrolling background and
 * banner, the mode and information panels sliding in and out, the music toggle, the highscore list
 * and the no-ads button. One-second waits let each slide animation finish before taps look up
 * buttons or the screen is read. Results are read from the screen dump, the captured log,
 * PlayerPrefs and AudioListener.volume.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartShowsTheMenuWithItsLogoSlidingInTheBackgroundScrollingAndTheBanner()
	{
		var log = Game.Start();
		Game.Run("wait 0.1");
		// After 0.1 s the logo is still moving, so its y lies strictly between its start and its
		// resting 100.
		Assert.InRange(Game.Frame("Logo")[1], -109, 99);
		var background = GameObject.Find("Background").GetComponent<Renderer>().sharedMaterial;
		float offset = background.GetTextureOffset("_MainTex").y;

		Game.Run("wait 1");
		var screen = Game.Screen();
		Assert.Contains("Logo [100,100 440x110]", screen);
		Assert.Contains("text=\"START\"", screen);
		Assert.Contains("text=\"NO ADS\"", screen);
		Assert.Contains("ButtonHighscore", screen);
		Assert.Contains("ButtonInformation", screen);
		Assert.Contains("ButtonMusic", screen);
		// A smaller y offset than before shows the background texture scrolls.
		Assert.True(background.GetTextureOffset("_MainTex").y < offset);
		Assert.Contains("banner YOUR_ADMOB_BANNER_UNIT_ID shown", log.ToString());
	}

	[Fact]
	public void StartSlidesTheGameModeMenuInAndCloseSlidesItOut()
	{
		Game.Start();
		Game.Run("wait 1");
		Game.Tap("text=\"START\"");
		Game.Run("wait 1");
		var screen = Game.Screen();
		foreach (var mode in new[] { "2 PLAYERS", "EASY", "MEDIUM", "HARD" })
			Assert.Contains("text=\"" + mode + "\"", screen);
		Assert.DoesNotContain("START", screen);

		Game.Tap("ButtonClose");
		Game.Run("wait 1");
		screen = Game.Screen();
		Assert.DoesNotContain("EASY", screen);
		Assert.Contains("text=\"START\"", screen);
	}

	[Fact]
	public void MusicButtonFlipsTheSavedPreferenceAndTheVolume()
	{
		Game.Start();
		Game.Run("wait 1");
		// PlayerPrefs start empty, so the first tap turns music off; each reload checks the value
		// was written to the file, not just held in memory.
		foreach (var expected in new[] { "off", "on", "off" })
		{
			Game.Tap("ButtonMusic");
			PlayerPrefs_Reload();
			Assert.Equal(expected, PlayerPrefs.GetString(_g.pref_music));
			Assert.Equal(expected == "on" ? 1f : 0f, AudioListener.volume);
		}
	}

	/// <summary>
	/// Reads the saved file again, as a new start of the game would.
	/// </summary>
	static void PlayerPrefs_Reload()
	{
		// Calls PlayerPrefs' non-public static Reload through reflection.
		typeof(PlayerPrefs).GetMethod("Reload", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
	}

	[Fact]
	public void InformationScreenOpensTheStudiosAddressAndCloses()
	{
		var log = Game.Start();
		Game.Run("wait 1");
		Game.Tap("ButtonInformation");
		Game.Run("wait 1");
		Assert.DoesNotContain("START", Game.Screen());
		Game.Tap("retro");
		Assert.Contains("OpenURL: http://www.studio.example", log.ToString());

		Game.Tap("ButtonClose");
		Game.Run("wait 1");
		Assert.DoesNotContain("retro", Game.Screen());
		Assert.Contains("START", Game.Screen());
	}

	[Fact]
	public void HighscoresScreenShowsTheSavedScoresBestFirst()
	{
		// Scores are saved before the game starts and out of order, so the screen has to sort
		// them.
		Game.Start(() => {
			Player.TryAddHighscore(900);
			Player.TryAddHighscore(2700);
			Player.TryAddHighscore(1800);
		});
		Game.Run("wait 1");
		Game.Tap("ButtonHighscore");
		Game.Run("wait 1");
		// A smaller y is higher on screen, so the best score is listed first.
		Assert.True(Game.Frame("Player 2700")[1] < Game.Frame("Player 1800")[1]);
		Assert.True(Game.Frame("Player 1800")[1] < Game.Frame("Player 900")[1]);

		Game.Tap("ButtonClose");
		Game.Run("wait 1");
		Assert.DoesNotContain("Player 2700", Game.Screen());
	}

	[Fact]
	public void NoAdsAsksTheStoreWhichAnswersUnpaidAndTheButtonStays()
	{
		var log = Game.Start();
		Game.Run("wait 1");
		Game.Tap("text=\"NO ADS\"");
		// The store answers unpaid: completion is logged as False, ads stay on and the button
		// remains.
		Assert.Contains("COMPLETITION: False", log.ToString());
		Assert.True(Plugins.ShouldShowAds());
		Assert.Contains("NO ADS", Game.Screen());
	}
}
