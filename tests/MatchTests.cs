/*
 * Plays matches in the full game, from a fresh start through the START and mode buttons into the
 * SinglePlayer scene, then drives it with tap and drag commands and by moving the ball directly to
 * force round results. Screen points map to world positions on a 640x960 screen centred on the
 * origin, so screen (x, y) is world (x - 320, 480 - y). Helpers read private fields of
 * GameplayController and its arcanoid object through reflection to find live blocks and the frames
 * of bonus blocks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MatchTests
{
	static GameObject Ball { get { return GameObject.Find("ball"); } }

	static System.IO.StringWriter StartMatch(string mode)
	{
		// The one-second waits let the menu slide animations finish, so the buttons sit at their
		// final frames when Tap looks them up.
		var log = Game.Start();
		Game.Run("wait 1");
		Game.Tap("text=\"START\"");
		Game.Run("wait 1");
		Game.Tap("text=\"" + mode + "\"");
		Game.RunUntil(() => Application.loadedLevelName == "SinglePlayer");
		Game.Run("wait 0.1");
		return log;
	}

	/// <summary>
	/// Taps to start a round and sends the ball past the upper (won) or lower (lost) edge.
	/// </summary>
	static void PlayRound(bool won)
	{
		// A tap at the screen centre starts the round; the short wait after moving the ball lets
		// the game notice it and settle the round.
		Game.Run("tap 320 480", "wait 0.1");
		Ball.transform.position = new Vector3(0, won ? 400 : -400, _g.zBall);
		Game.Run("wait 0.1");
	}

	/// <summary>
	/// Stops the ball and moves it to world x -1000, well past the 320 half width, so it neither
	/// scores nor hits blocks while the test waits.
	/// </summary>
	static void Park()
	{
		Ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Ball.transform.position = new Vector3(-1000, 0, _g.zBall);
	}

	[Fact]
	public void TapStartsARoundAndTheCPUPaddleFollowsTheBall()
	{
		StartMatch("EASY");
		var screen = Game.Screen();
		foreach (var part in new[] { "texture=GameplayBorder", "texture=paddle\n", "texture=paddleMirrored", "ButtonPause", "ball ", "text=\"0\"" })
			Assert.Contains(part, screen);
		// Three red hearts at the start, one per loss allowed.
		Assert.Equal(3, screen.Split('\n').Count(l => l.Contains("texture=HeartRed")));
		Assert.NotNull(GameObject.Find("Rainbow"));
		Assert.Contains(screen.Split('\n'), l => l.StartsWith("View") && l.Contains("4x4] rgba(255,255,255"));
		Game.Run("wait 1");
		Assert.Equal(0, Ball.transform.position.y);

		Game.Run("tap 320 480", "wait 0.2");
		Assert.True(Ball.transform.position.y > 0);
		Ball.GetComponent<Rigidbody>().velocity = new Vector3(100, 200, 0);
		Game.Run("wait 0.5");
		var upper = GameObject.Find("UpperPaddle").transform.position.x;
		// The ball was pushed with positive x velocity, so the CPU's upper paddle moved right
		// toward it but has not passed it.
		Assert.InRange(upper, 1, Ball.transform.position.x);
	}

	[Fact]
	public void RoundsWonAddPointsByLevelAndThreeWinsKeepAHighscore()
	{
		StartMatch("MEDIUM");
		PlayRound(true);
		// On MEDIUM each won round adds 600: 600 after one win, 1800 after three, and that total
		// is kept as the best highscore.
		Assert.Contains("text=\"600\"", Game.Screen());
		PlayRound(true);
		PlayRound(true);
		var screen = Game.Screen();
		Assert.Contains("text=\"1800\"", screen);
		Assert.Contains("text=\"YOU WIN\"", screen);
		Assert.Equal(1800u, new Player().GetHighscores()[0].points);

		Game.Tap("text=\"MENU\"");
		Game.RunUntil(() => Application.loadedLevelName == "menu");
		Game.Run("wait 1");
		Game.Tap("ButtonHighscore");
		Game.Run("wait 1");
		Assert.Contains("text=\"Player 1800\"", Game.Screen());
	}

	[Fact]
	public void RoundsLostGreyTheHeartsAndThreeLossesEndTheGame()
	{
		StartMatch("HARD");
		PlayRound(false);
		var screen = Game.Screen();
		// Each lost round greys one heart: after one loss, two red and one grey.
		Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("texture=HeartRed")));
		Assert.Equal(1, screen.Split('\n').Count(l => l.Contains("texture=HeartGray")));
		PlayRound(false);
		PlayRound(false);
		screen = Game.Screen();
		Assert.Contains("text=\"GAME OVER\"", screen);
		Assert.Empty(new Player().GetHighscores());

		// RESUME after GAME OVER starts again with three hearts and the ball held at the centre.
		Game.Tap("text=\"RESUME\"");
		screen = Game.Screen();
		Assert.DoesNotContain("GAME OVER", screen);
		Assert.Equal(3, screen.Split('\n').Count(l => l.Contains("texture=HeartRed")));
		Game.Run("wait 0.5");
		Assert.Equal(0, Ball.transform.position.y);
	}

	static object Arcanoid()
	{
		var controller = GameObject.Find("GameplayController").GetComponent<GameplayController>();
		return typeof(GameplayController).GetField("arcanoid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller);
	}

	static List<UniLib.UIView> Blocks()
	{
		// Blocks removed from play stay in the list, so only those whose GameObject still exists
		// are returned.
		var blocks = (List<UniLib.UIView>)Arcanoid().GetType().GetField("blocks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Arcanoid());
		return blocks.Where(b => b.GetGameObject() != null).ToList();
	}

	/// <summary>
	/// The frames of the blocks that carry a bonus.
	/// </summary>
	static List<IntRect> BonusBlocks()
	{
		var particles = (System.Collections.IList)Arcanoid().GetType().GetField("particles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Arcanoid());
		// Each ArcParticle keeps the frame of its block in a private rect; frames are compared by
		// value with block frames to tell bonus blocks apart.
		return particles.Cast<object>().Select(p => (IntRect)typeof(ArcParticle).GetField("rect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p)).ToList();
	}

	/// <summary>
	/// Sends the ball up into the block from just below it.
	/// </summary>
	static void HitFromBelow(IntRect block)
	{
		// Example: a block at (300, 100, 40, 20) puts the ball at world x 300 + 20 - 320 = 0 and y
		// 480 - 120 - 30 = 330, 30 pixels below the block's lower edge, moving up.
		Ball.transform.position = new Vector3(block.x + block.width / 2 - 320, 480 - (block.y + block.height) - 30, _g.zBall);
		Ball.GetComponent<Rigidbody>().velocity = new Vector3(0, 300, 0);
	}

	[Fact]
	public void BlocksAppearAndBreakAndABonusBlockAddsPointsAfterTheLowerPaddle()
	{
		// A fixed seed makes block and bonus placement repeat from run to run.
		Random.InitState(7);
		StartMatch("EASY");
		Game.Run("tap 320 480");
		Park();
		// Waits up to 120 seconds for at least one bonus block and at least one plain block.
		Game.RunUntil(() => BonusBlocks().Count > 0 && Blocks().Count > BonusBlocks().Count, 120);
		Park();
		Assert.Contains("texture=arcanoidBlock", Game.Screen());

		var block = Blocks().First(b => !BonusBlocks().Contains(b.Frame()));
		HitFromBelow(block.Frame());
		Game.RunUntil(() => block.GetGameObject() == null, 1);
		// A plain block sends the ball back down and adds no points.
		Assert.True(Ball.GetComponent<Rigidbody>().velocity.y < 0);
		Assert.Contains("text=\"0\"", Game.Screen());

		Ball.transform.position = new Vector3(0, GameObject.Find("LowerPaddle").transform.position.y + 40, _g.zBall);
		Ball.GetComponent<Rigidbody>().velocity = new Vector3(0, -300, 0);
		// The ball is bounced off the lower paddle first, so the bonus is credited to it: the
		// score becomes 150.
		Game.RunUntil(() => global::Ball.whoTouchedPaddleLast == "LowerPaddle", 1);
		var bonus = Blocks().First(b => BonusBlocks().Contains(b.Frame()));
		HitFromBelow(bonus.Frame());
		Game.RunUntil(() => bonus.GetGameObject() == null, 1);
		Game.Run("wait 0.1");
		Assert.Contains("text=\"150\"", Game.Screen());
	}

	[Fact]
	public void APaddleDraggedFastAsTheBallMeetsItThrowsACurve()
	{
		StartMatch("EASY");
		var paddle = GameObject.Find("LowerPaddle").transform;
		Game.Run("tap 320 480");
		Park();
		paddle.position = new Vector3(-160, paddle.position.y, paddle.position.z);
		Game.Run("wait 3");
		Ball.transform.position = new Vector3(160, paddle.position.y + 150, _g.zBall);
		Ball.GetComponent<Rigidbody>().velocity = new Vector3(0, -200, 0);
		int y = 480 - (int)paddle.position.y;
		// Screen x 160 is world -160, where the paddle was parked, and 480 is world 160, under the
		// falling ball, so the drag sweeps the paddle fast into it.
		Game.Run("drag 160 " + y + " 480 " + y);
		Assert.True(GameObject.Find("Rainbow").transform.lossyScale.x != 0);
		Game.RunUntil(() => Ball.GetComponent<Curveball>() != null, 1);
		Game.Run("wait 0.1");
		var screen = Game.Screen();
		// The curve adds 50 points and lays a full-screen white view over the game.
		Assert.Contains("text=\"50\"", screen);
		Assert.Contains(screen.Split('\n'), l => l.StartsWith("View [0,0 640x960] rgba(255,255,255,"));
	}

	[Fact]
	public void PauseStopsTheBallResumeGoesOnAndMenuReturns()
	{
		StartMatch("EASY");
		Game.Run("tap 320 480", "wait 0.5");
		var velocity = Ball.GetComponent<Rigidbody>().velocity;
		Game.Tap("ButtonPause");
		var position = Ball.transform.position;
		Game.Run("wait 1");
		Assert.Equal(position, Ball.transform.position);
		Assert.Contains("text=\"PAUSE\"", Game.Screen());

		Game.Tap("text=\"RESUME\"");
		Assert.DoesNotContain("PAUSE", Game.Screen());
		Game.Run("wait 0.1");
		Assert.NotEqual(position, Ball.transform.position);
		// After RESUME the ball moves again in its earlier direction.
		Assert.Equal(velocity.normalized, Ball.GetComponent<Rigidbody>().velocity.normalized);

		Game.Tap("ButtonPause");
		Game.Tap("text=\"MENU\"");
		Game.RunUntil(() => Application.loadedLevelName == "menu");
	}

	[Fact]
	public void TwoPlayersDragTheirPaddlesAndTheFirstToThreeRoundsEndsIt()
	{
		StartMatch("2 PLAYERS");
		var lower = GameObject.Find("LowerPaddle").transform;
		var upper = GameObject.Find("UpperPaddle").transform;
		// Both drags start at screen x 320, the paddles' centre at world 0, and move 100 pixels:
		// the lower paddle to world 100, the upper to world -100.
		Game.Run("drag 320 " + (480 - (int)lower.position.y) + " 420 " + (480 - (int)lower.position.y));
		Game.Run("drag 320 " + (480 - (int)upper.position.y) + " 220 " + (480 - (int)upper.position.y));
		Assert.Equal(100, lower.position.x, 0);
		Assert.Equal(-100, upper.position.x, 0);

		PlayRound(false);
		PlayRound(true);
		PlayRound(false);
		var screen = Game.Screen();
		// Loss, win, loss gives the sides 1 and 2 rounds; the next loss makes 3 and ends the
		// match.
		Assert.Contains("text=\"1/3\"", screen);
		Assert.Contains("text=\"2/3\"", screen);
		PlayRound(false);
		Assert.Contains("text=\"THE END\"", Game.Screen());
	}
}
