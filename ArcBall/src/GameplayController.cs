/*
 * Runs one match scene: it builds the board, the paddles, the ball and the walls in world space,
 * and picks a mode-specific controller and view by the chosen game mode. Each frame it feeds
 * paddle acceleration to the particle effects, keeps the paddle sprites on their world objects and
 * passes control to the mode controller. The gameState setter drives the ball and the Arcanoid
 * pause flag. Rounds end when the ball crosses a vertical bound, and the delegate decides what
 * follows. OnSceneWasLoaded must run before Update, because Update reads the views, particles and
 * paddles that it creates.
 */
using UnityEngine;
using UniLib;

public class GameplayController : AppDelegate {
	public GameObject tapDetection;
	public GameObject ball;
	public GameObject upperPaddle, lowerPaddle;
	public GameObject wallLeft;
	public GameObject wallRight;
	public GameObject networkPlayerUpper;
	public GameObject networkPlayerLower;

	Ball ballComponent;
	
	GameplayView gameplayView;

	Main unilib;
	UIArcPopup popup;
	
	IGameplayControllerDelegate idelegate;
	
	GameState gameState_;
	/// <summary>
	/// The setter runs in two passes. The first pass acts on the state being left: leaving Begin
	/// for Normal clears the bonus points, resets Arcanoid and starts the ball. The second pass
	/// acts on the state being entered. Setting the same value again repeats both passes.
	/// </summary>
	GameState gameState {
		set {
			Debug.Log ("Setted gamestate: " + value);
			switch(gameState_) {
			case GameState.Pause:
				arcanoid.pause = true;
				ballComponent.UnPause();
				break;
			case GameState.Begin:
				if(value == GameState.Normal) {
					_g.additionalPoints = 0;
					arcanoid.Reset();
					ballComponent.StartBall();
				}
				break;
			}

			gameState_ = value;

			switch(gameState_) {
			case GameState.Begin:
				arcanoid.pause = true;
				SetBallAtStartPosition();
				ballComponent.Stop();
				break;
			case GameState.Normal:
				arcanoid.pause = false;
				break;
			case GameState.Pause:
				arcanoid.pause = true;

				ballComponent.Pause();
				break;
			case GameState.End:
				arcanoid.pause = true;

				SetBallAtStartPosition();
				ballComponent.Stop();
				Plugins.TryShowInterstitial();
				break;
			}
		}
		get {
			return gameState_;
		}
	}

	/// <summary>
	/// Enters Begin before notifying the delegate, so the ball is already stopped at the centre
	/// when the delegate resets its own counters.
	/// </summary>
	public void ResetLevel() {
		Debug.Log ("Reset Level");

		gameState = GameState.Begin;

		idelegate.OnResetLevelEvent();
	}

	/// <summary>
	/// The End state stops the ball first, and then a popup is chosen from the mode and the winner.
	/// Network mode, or a draw-like type in single player, shows no popup here.
	/// </summary>
	public void OnEndGameEvent(EndGameType endGameType) {
		gameState = GameState.End;
		
		if(_g.choosedGameMode == GameMode.SinglePlayer) {
			if(endGameType == EndGameType.LowerPaddleWon) {
				popup.Present(PopupType.YouWin);

			}else if(endGameType == EndGameType.UpperPaddleWon) {
				popup.Present(PopupType.GameOver);
			}
		}
		else if(_g.choosedGameMode == GameMode.ShareTheScreen) {
			popup.Present(PopupType.TheEnd);
			
		}
	}

	internal void Begin() {
		gameState = GameState.Begin;
	}
		
	/// <summary>
	/// Fades a full-screen white overlay up to alpha 180 over 0.2 s, then back to 0 over 0.6 s, and
	/// destroys it in the last callback.
	/// </summary>
	void OnCurveHandler() {
		UIView curveflash = new UIView(new IntRect(0, 0, Screen.width, Screen.height), "View");
		curveflash.Color = new Color32(255, 255, 255,  0);
		curveflash.Z = _g.zFlash;
		
		curveflash.PropertyAnimation(0.2f, new Color32(255, 255, 255,  180), EaseType.EaseIn,  () => {
			
			curveflash.PropertyAnimation(0.6f, new Color32(255, 255, 255,  0), EaseType.EaseIn,  () => {
				curveflash.Destroy();
			});
		});
	}

	protected override Camera Camera2D() {
		return Camera.main;
	}
	protected override BuildType BuildTypeOption() {
		return BuildType.Unity;
	}
	
	/// <summary>
	/// Layout.Init must come before any Layout value is read below. arcanoid and ballComponent must
	/// be set before ResetLevel at the end, because the gameState setter uses both.
	/// </summary>
	protected override void OnSceneWasLoaded(int scene)  {
		lower = lowerPaddle.GetComponent<Paddle> ();
		upper = upperPaddle.GetComponent<Paddle> ();
		Layout.Init();
		// Scales the acceleration needed for a curve with the screen, e.g. a physicsMultiplier of
		// 2 gives 280.
		_g.neededPaddleAccelerateForCurve = Layout.physicsMultiplier*140;
		Camera.main.backgroundColor = new Color(0, 0, 0);

		popup = new UIArcPopup();
		popup.OnReturnToMainMenuButtonPressed += OnReturnToMainMenuButtonPressed; 
		popup.OnResumeButtonPressed += OnResumeButtonPressed; 
		
		Plugins.TryShowInterstitial();
	
		Debug.Log (Graphics.screenMetrics);

		// Arcanoid receives the horizontal pixel extent of the game rect, from its left edge to
		// its right edge.
		arcanoid = new Arcanoid (Layout.gameRect.x, Layout.gameRect.x + Layout.gameRect.width);

		// The paddle is 24 by 6 design pixels, e.g. 48 by 12 at normalMultiplier 2.
		IntVector2 sizePaddle = new IntVector2 ((int)(24*Layout.normalMultiplier), (int)(6*Layout.normalMultiplier));
		// Detaching before scaling and then reattaching makes sizePaddle the paddle's world scale;
		// Unity keeps the world transform when the parent is set again.
		var tmpParent = lowerPaddle.transform.parent;
		lowerPaddle.transform.parent = null;
		lowerPaddle.transform.localScale = new Vector3 (sizePaddle.x, sizePaddle.y, 10);
		lowerPaddle.transform.parent = tmpParent;

		paddleLowerView = new UIView (new IntRect (0, 0, sizePaddle.x, sizePaddle.y), "Paddle");
		paddleLowerView.Z = _g.zPaddle;
		paddleLowerView.SetTexture (Main.res.LoadTexture ("paddle.png"));
		// Each paddle gets two one-pixel-wide particle strips of full paddle height, at x 2 and x
		// 20 of its 24 design pixels.
		nyanParticleLowerLeft = new ArcParticleNyan (new IntRect (0, 0, 1, paddleLowerView.SizeInPixels.y));
		paddleLowerView.AddSubView (nyanParticleLowerLeft);
		nyanParticleLowerLeft.LocalPositionInPixels = new IntVector2 (2*Layout.normalMultiplier, 0);

		nyanParticleLowerRight = new ArcParticleNyan (new IntRect (0, 0, 1, paddleLowerView.SizeInPixels.y));
		paddleLowerView.AddSubView (nyanParticleLowerRight);
		nyanParticleLowerRight.LocalPositionInPixels = new IntVector2 (20*Layout.normalMultiplier, 0);


		tmpParent = upperPaddle.transform.parent;
		upperPaddle.transform.parent = null;
		upperPaddle.transform.localScale = new Vector3 (sizePaddle.x, sizePaddle.y, 10);
		upperPaddle.transform.parent = tmpParent;
		paddleUpperView = new UIView (new IntRect (0, 0, sizePaddle.x, sizePaddle.y), "Paddle");
		paddleUpperView.Z = _g.zPaddle;
		paddleUpperView.SetTexture (Main.res.LoadTexture ("paddleMirrored.png")); 

		nyanParticleUpperLeft = new ArcParticleNyan (new IntRect (0, 0, 1, paddleUpperView.SizeInPixels.y)); 
		paddleUpperView.AddSubView (nyanParticleUpperLeft);
		nyanParticleUpperLeft.LocalPositionInPixels = new IntVector2 (2*Layout.normalMultiplier, 0);

		nyanParticleUpperRight = new ArcParticleNyan (new IntRect (0, 0, 1, paddleUpperView.SizeInPixels.y));
		paddleUpperView.AddSubView (nyanParticleUpperRight);
		nyanParticleUpperRight.LocalPositionInPixels = new IntVector2 (20*Layout.normalMultiplier, 0);

		ball.transform.localScale = new Vector3 (
			Graphics.screenMetrics.ToWorldWidth((int)(8*Layout.normalMultiplier)), 
			Graphics.screenMetrics.ToWorldHeight((int)(8*Layout.normalMultiplier)), 
			1);

		SetBallAtStartPosition ();
		
		// The top and bottom edges of the game rect are converted to world y, and each is then
		// moved inward by half the ball's world height.
		upperLevelBoundYPositionInWorld = Graphics.screenMetrics.ToWorldPosition(new IntVector2(0, Layout.gameRect.y)).y;
		lowerLevelBoundYPositionInWorld = Graphics.screenMetrics.ToWorldPosition(new IntVector2(0, (Layout.gameRect.y + Layout.gameRect.height))).y;
		
		upperLevelBoundYPositionInWorld -= ball.transform.localScale.y / 2f;
		lowerLevelBoundYPositionInWorld += ball.transform.localScale.y / 2f;

		float wallLeftX = Graphics.screenMetrics.ToWorldPosition(new IntVector2(Layout.gameRect.x, 0)).x;
		float wallRightX = Graphics.screenMetrics.ToWorldPosition(new IntVector2(Layout.gameRect.x + Layout.gameRect.width, 0)).x;
		
		ballComponent = ball.GetComponent<Ball>();
		// Each paddle sits two small margins inside its bound.
		upperPaddle.transform.position = new Vector3(0, upperLevelBoundYPositionInWorld - Graphics.screenMetrics.ToWorldHeight((Layout.smallMargin * 2)), upperPaddle.transform.position.z);

		lowerPaddle.transform.position = new Vector3(0, lowerLevelBoundYPositionInWorld + Graphics.screenMetrics.ToWorldHeight(Layout.smallMargin * 2), lowerPaddle.transform.position.z);
		
		// Each wall is 50 scaled units wide and spans the whole screen height. Offsetting its
		// centre by half its width puts its inner face on the game rect edge.
		wallLeft.transform.localScale = new Vector3(50 * Layout.normalMultiplier, Graphics.screenMetrics.ToWorldHeight(Screen.height), 1);
		wallRight.transform.localScale = new Vector3(50 * Layout.normalMultiplier, Graphics.screenMetrics.ToWorldHeight(Screen.height), 1);
		wallLeft.transform.position = new Vector3(wallLeftX -  wallLeft.transform.lossyScale.x / 2f, 0, upperPaddle.transform.position.z);
		wallRight.transform.position = new Vector3(wallRightX + wallLeft.transform.lossyScale.x / 2f, 0, upperPaddle.transform.position.z);
		lowerPaddle.GetComponent<Paddle>().OnCurve+=OnCurveHandler;
		upperPaddle.GetComponent<Paddle>().OnCurve+=OnCurveHandler;
		
		if(_g.test) {
			_g.choosedGameMode = GameMode.SinglePlayer;
			
			Player.SetCPUAI(CPUAILevel.Hard);
		}
				
		// From here on, gameplayView and idelegate must come from one of the mode branches,
		// because the lines after the branches use both.
		_g.additionalPoints = 0;
		if(_g.choosedGameMode == GameMode.SinglePlayer) {
			gameplayView = new SinglePlayerView();
			
			// The last two arguments are the paddle's horizontal limits: the wall x values pulled
			// inward by half the paddle width.
			idelegate = new SinglePlayerController((SinglePlayerView)gameplayView, this, wallLeftX + sizePaddle.x / 2, wallRightX - sizePaddle.x / 2);
			
			// Single player disables dragging on "TapDetection1"; Find returns null if that object
			// is missing, and this line then throws.
			GameObject.Find("TapDetection1").GetComponent<Dragging>().enabled = false;
		}
		else if(_g.choosedGameMode == GameMode.ShareTheScreen) {
			gameplayView = new ShareScreenView();
			idelegate = new ShareScreenController((ShareScreenView)gameplayView, this, upperPaddle, wallLeft, wallRight, tapDetection);
		}
		else if(_g.choosedGameMode == GameMode.MultiplayerViaInternet) {
			// Network mode hides the local paddles and spawns networked ones instead, on the plain
			// gameplay view.
			gameplayView = new GameplayView();
			idelegate = new MultiplayerController();

			upperPaddle.SetActive(false);
			lowerPaddle.SetActive(false);

			// Called directly, so each peer spawns only its own paddle.
			Inst();

			// The networked ball syncs only after these components are turned on.
			ballComponent.GetComponent<NetworkView>().enabled = true;
			ballComponent.GetComponent<NetworkRigidbody>().enabled = true;

		}
		else {
			Debug.LogError("Unrecognized game mode: " + _g.choosedGameMode);	
		}
		
		// ResetLevel comes last, so the level starts in Begin with every object in place.
		gameplayView.OnPauseButtonPressed += OnButtonPauseClicked;
		ResetLevel ();
	}

	/// <summary>
	/// The server spawns the lower paddle. A client spawns the upper paddle turned 180 degrees and
	/// turns its camera the same way, so its own paddle shows at the bottom of its screen. Only the
	/// spawned paddle's collider and dragging are enabled.
	/// </summary>
	[RPC] void Inst() {
		if (Network.isServer) {
			GameObject lowPaddle = Network.Instantiate(networkPlayerLower, new Vector3(0, -8, -1), transform.rotation, 0) as GameObject;
			lowPaddle.GetComponent<BoxCollider>().enabled = true;
			lowPaddle.GetComponent<Dragging>().enabled = true;
		}
		else {
			GameObject upPaddle = Network.Instantiate(networkPlayerUpper, new Vector3(0, 8.45f, -1), Quaternion.Euler(new Vector3(0, 0, 180)), 0) as GameObject;
			upPaddle.GetComponent<BoxCollider>().enabled = true;
			upPaddle.GetComponent<Dragging>().enabled = true;
			Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
		}
	}

	void OnGUI() {
		
		
	}
	Arcanoid arcanoid;
	ArcParticleNyan nyanParticleLowerLeft ;
	ArcParticleNyan nyanParticleLowerRight ;
	ArcParticleNyan nyanParticleUpperRight;
	ArcParticleNyan nyanParticleUpperLeft;
	Paddle lower;
	Paddle upper;

	void Update() {
		// The particle strips follow each paddle's current acceleration.
		nyanParticleLowerLeft.SetAcc(lower.acc);
		nyanParticleLowerLeft.Update();

		nyanParticleLowerRight.SetAcc(lower.acc);
		nyanParticleLowerRight.Update();

		nyanParticleUpperLeft.SetAcc(upper.acc);
		nyanParticleUpperRight.Update();

		nyanParticleUpperRight.SetAcc(upper.acc);
		nyanParticleUpperLeft.Update();

		arcanoid.Update();



		// The paddle's world centre is mapped to screen pixels, then shifted by half the view size
		// to get the view's corner. For example, a centre at (100, 50) with a 48 by 12 view gives
		// (76, 44).
		paddleLowerView.PositionInPixels = Graphics.screenMetrics.ToScreenPosition(lowerPaddle.transform.position);
		paddleLowerView.PositionInPixels = new IntVector2(paddleLowerView.PositionInPixels.x - paddleLowerView.SizeInPixels.x/2, paddleLowerView.PositionInPixels.y - paddleLowerView.SizeInPixels.y/2); 
		paddleUpperView.PositionInPixels = Graphics.screenMetrics.ToScreenPosition(upperPaddle.transform.position);
		paddleUpperView.PositionInPixels = new IntVector2(paddleUpperView.PositionInPixels.x - paddleUpperView.SizeInPixels.x/2, paddleUpperView.PositionInPixels.y - paddleUpperView.SizeInPixels.y/2); 

		gameplayView.Update();
	
		idelegate.OnUpdateEvent();
		// Only Normal and Begin have per-frame logic; Pause and End wait for popup buttons.
		switch(gameState) {
		case GameState.Normal:
			OnNormalGameState();
			break;
		case GameState.Begin:
			OnBeginGameState();
			break;
		case GameState.Pause:
			
			break;
		}
	}
	
	void OnBeginGameState() {
		// Any press of the primary mouse button or a tap starts the round; the setter then resets
		// Arcanoid and launches the ball.
		if(Input.GetMouseButtonDown(0) == true) {
			gameState = GameState.Normal;
		}
	}
	
	void OnNormalGameState() {
		
		
		idelegate.OnNormalGameStateEvent();
		
		
		// Passing the lower bound scores for the upper paddle, and passing the upper bound scores
		// for the lower one. Each check runs every frame while in Normal, so the delegate has to
		// leave Normal or move the ball to stop repeat events.
		if(ballComponent.transform.position.y < lowerLevelBoundYPositionInWorld) {
			UpperPaddleWinRound();
		}
		else if(ballComponent.transform.position.y > upperLevelBoundYPositionInWorld) {
			Debug.Log(ballComponent.transform.position.y + ">" + upperLevelBoundYPositionInWorld);
			OnPlayerWinRound();
		}

		idelegate.OnUpperPaddleUpdateEvent(upperPaddle.transform, ball.transform);


	}	

	void OnButtonPauseClicked() {
		// In End, the pause popup still opens but the state stays End. Resume then takes the reset
		// branch below.
		if(Ball.IsPaused () == false) {
			if(gameState != GameState.End) {
				gameState = GameState.Pause;
			}
			popup.Present(PopupType.Pause);
		}
	}


	
	
	void OnResumeButtonPressed() {
		Debug.Log ("OnResumeButtonPressed");
		// Resuming from End notifies the delegate first and then re-enters Begin, which is the
		// reverse of the order in ResetLevel.
		if(gameState != GameState.End) {
			gameState = GameState.Normal;
		}
		else {
			idelegate.OnResetLevelEvent();
			gameState = GameState.Begin;
		}
	}
	
	void OnReturnToMainMenuButtonPressed() {
		Application.LoadLevel(_g.sceneNameMainMenu);
	}

	void UpperPaddleWinRound() {
		Debug.Log ("UpperPaddleWinRound");
		idelegate.OnPaddleUpWinRoundEvent();
	}
	
	void OnPlayerWinRound() {
		Debug.Log ("OnPlayerWinRound");
		idelegate.OnPaddleDownWinRoundEvent();
	}

	/// <summary>
	/// The centre of the board, at the configured ball depth.
	/// </summary>
	void SetBallAtStartPosition() {
		ball.transform.position = new Vector3(0, 0, _g.zBall);
	}

	/// <summary>
	/// These stay at -1 until OnSceneWasLoaded computes them from the layout.
	/// </summary>
	private float upperLevelBoundYPositionInWorld = -1;
	private float lowerLevelBoundYPositionInWorld = -1;
	UIView paddleLowerView;
	UIView paddleUpperView;
}
