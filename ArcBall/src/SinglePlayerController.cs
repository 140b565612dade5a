/*
 * Runs a game against a CPU paddle. Each round the player wins adds 300 points times the CPU level
 * scale and one to a round counter, and the third such win submits a highscore and ends the game
 * as a lower-paddle win. Each CPU round win costs one of three lives, and losing the last one ends
 * the game as an upper-paddle win. Any other round result restarts play through parent.Begin.
 * Every frame, ArtificialIntelligence computes the upper paddle's new x from the paddle's x and
 * the ball's x.
 */
using UnityEngine;

public class SinglePlayerController : IGameplayControllerDelegate
{
	const int pointsForRoundWin = 300;
	const int initialLifePoints = 3;
	const int maxPoints = 3;

	int lifePoints = initialLifePoints;

	SinglePlayerView singlePlayerView;
	GameplayController parent;
	int points;
	PointsView pointsView;
	CPUAILevel cpuAILevel;
	int pointsToEnd_Player;
		
	ArtificialIntelligence ai;

	public SinglePlayerController (SinglePlayerView singlePlayerView, GameplayController parent, float maxLeftPosition, float maxRightPosition)
	{
		this.parent = parent;
		this.singlePlayerView = singlePlayerView;
		cpuAILevel = Player.GetCPUAI ();
		ai = new ArtificialIntelligence (cpuAILevel, maxLeftPosition, maxRightPosition);
	}

	/// <summary>
	/// Bonus points placed in _g.additionalPoints are added once and then cleared.
	/// </summary>
	public void OnUpdateEvent()
	{
		if(_g.additionalPoints > 0) {
			AddPoints(_g.additionalPoints); //super-easter-egg
			_g.additionalPoints = 0;
		}
	}

	public void OnResetLevelEvent()
	{
		lifePoints = initialLifePoints;
		PointsToEnd_Player = 0;
		points = 0;
		singlePlayerView.Reset();
	}

	void AddPoints(int additionalPoints)
	{
		points += additionalPoints;
		singlePlayerView.AddPoints(additionalPoints);
	}

	public void OnPaddleDownWinRoundEvent()
	{
		Debug.Log("PaddleLower wins the round.");
		PointsToEnd_Player++;
		
		
		// On Medium, one round win adds 300 × 2 = 600 points.
		AddPoints (pointsForRoundWin * CPUAIPointScale ());
		
		if(PointsToEnd_Player == maxPoints) {
			OnPlayerWin ();
		}
		else {
			parent.Begin ();
		}
	}

	public void OnPaddleUpWinRoundEvent()
	{
		Debug.Log("OnPaddleUpWinRoundEvent");
		
		singlePlayerView.LifeLoss();
		
		lifePoints--;
		if(lifePoints == 0)
			OnCPUWin ();
		else
			parent.Begin ();
	}

	public void OnNormalGameStateEvent()
	{

	}

	public void OnUpperPaddleUpdateEvent(Transform upperPaddle, Transform ball)
	{
		Vector3 upperPaddleNewPosition = upperPaddle.position;
		upperPaddleNewPosition.x = ai.Update (upperPaddle.position.x, ball.position.x);
		upperPaddle.position = upperPaddleNewPosition;
	}

	void OnButtonPlayAgainClicked()
	{
		parent.ResetLevel ();
	}

	void OnCPUWin ()
	{
		parent.OnEndGameEvent (EndGameType.UpperPaddleWon);
	}
	
	void OnPlayerWin ()
	{
		Debug.Log("Player lower win with points: " + points);
		Player.TryAddHighscore (points);

		parent.OnEndGameEvent(EndGameType.LowerPaddleWon);
	}

	/// <summary>
	/// An unrecognised level such as None logs an error and scales to 0, so round wins then add no
	/// points.
	/// </summary>
	int CPUAIPointScale ()
	{
		int ret = 0;
		switch(cpuAILevel)
		{
		case CPUAILevel.Easy:
			ret = 1;
			break;
		case CPUAILevel.Medium:
			ret = 2;
			break;
		case CPUAILevel.Hard:
			ret = 3;
			break;
		default:
			Debug.LogError("Not recognized CPUAILevel: " + cpuAILevel);
			break;
		}
		return ret;
	}

	int PointsToEnd_Player {
		get {
			return pointsToEnd_Player;
		}
		
		set {
			pointsToEnd_Player = value;
			singlePlayerView.SetPointsToEnd(pointsToEnd_Player, maxPoints);
		}
	}
}
