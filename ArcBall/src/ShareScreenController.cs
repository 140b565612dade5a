/*
 * Scores a two-player game on one screen. A round win for either paddle increments that paddle's
 * counter, and the counter's setter also updates that side of the view. Reaching maxPoints (3)
 * ends the game through the gameplay controller; any other round win starts a new round with
 * Begin. OnResetLevelEvent zeroes both counters. The constructor adds a Dragging component to the
 * tap-detection object and wires it to the paddle and both walls.
 */
using UnityEngine;

public class ShareScreenController : IGameplayControllerDelegate
{

	const int maxPoints = 3;

	ShareScreenView shareScreenView;
	GameplayController gameplayController;
	int pointsToEnd_PaddleUp;
	int pointsToEnd_PaddleDown;

	/// <summary>
	/// Setting the counter also pushes it to the view; after two upper wins the view gets 2 of 3.
	/// </summary>
	int PointsToEnd_PaddleUp {
		get {
			return pointsToEnd_PaddleUp;
		}
		
		set {
			pointsToEnd_PaddleUp = value;
			shareScreenView.SetPointsToEndUpper(pointsToEnd_PaddleUp, maxPoints);
		}
	}
	
	int PointsToEnd_PaddleDown {
		get {
			return pointsToEnd_PaddleDown;
		}
		
		set {
			pointsToEnd_PaddleDown = value;
			shareScreenView.SetPointsToEnd(pointsToEnd_PaddleDown, maxPoints);
		}
	}

	public ShareScreenController(ShareScreenView shareScreenView,
	                              GameplayController gameplayController,
	                              GameObject paddle, GameObject wallLeft, GameObject wallRight, GameObject tapDetection2)
	{
		var script = tapDetection2.AddComponent<Dragging>();
		script.paddle = paddle;
		script.wallLeft = wallLeft;
		script.wallRight = wallRight;

		this.gameplayController = gameplayController;
		this.shareScreenView = shareScreenView;
	}

	public void OnUpdateEvent()
	{

	}

	public void OnNormalGameStateEvent()
	{

	}

	public void OnPaddleUpWinRoundEvent()
	{
		PointsToEnd_PaddleUp++;

		// ==, not >=, means a count past maxPoints would never end the game.
		if(PointsToEnd_PaddleUp == maxPoints) {
			gameplayController.OnEndGameEvent(EndGameType.UpperPaddleWon);
		}
		else {
			gameplayController.Begin ();
		}
	}

	public void OnPaddleDownWinRoundEvent()
	{
		PointsToEnd_PaddleDown++;
		
		if(PointsToEnd_PaddleDown == maxPoints) {
			gameplayController.OnEndGameEvent (EndGameType.LowerPaddleWon);
		}
		else {
			gameplayController.Begin ();
		}
	}

	public void OnResetLevelEvent()
	{
		PointsToEnd_PaddleDown = 0;
		PointsToEnd_PaddleUp = 0;
	}

	public void OnUpperPaddleUpdateEvent(Transform upperPaddle, Transform ball)
	{

	}
}
