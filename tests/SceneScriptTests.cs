/*
 * Runs single scripts of the game in small scenes built by hand. Scene resets the engine, drops
 * any network state, adds an orthographic camera and the test's objects, then runs one frame so
 * the scripts have started. Cube places a 100-pixel cube at a screen point so taps there hit it,
 * and MovingBall turns one into a small rigid body for collisions. Tests then tap, wait or call
 * methods and read renderer and collider state, PlayerPrefs, static fields and events.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Scripts that no scene of this game holds, placed on objects in a scene of their own.
/// </summary>
public class SceneScriptTests
{
	static void Scene(Action build)
	{
		EngineHost.Reset();
		Network.Disconnect();
		EngineHost.Build(() => {
			var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			camera.orthographic = true;
			// Half of the 960-pixel screen height, so one world unit is one pixel.
			camera.orthographicSize = 480;
			camera.transform.position = new Vector3(0, 0, -10);
			build();
		});
		EngineHost.Frame();
	}

	/// <summary>
	/// A shown cube of that name, 100 pixels wide, centred at that screen point (from the top-left).
	/// </summary>
	static GameObject Cube(string name, float x, float y)
	{
		var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		cube.name = name;
		// Same mapping as the game screen: a cube at (100, 100) sits at world (-220, 380).
		cube.transform.position = new Vector3(x - 320, 480 - y, 0);
		cube.transform.localScale = new Vector3(100, 100, 1);
		return cube;
	}

	static bool Shown(string name)
	{
		var go = GameObject.Find(name);
		// Shown needs both the renderer and the collider on; a hidden button also takes no taps.
		return go.GetComponent<Renderer>().enabled && go.GetComponent<Collider>().enabled;
	}

	static GameObject MovingBall(float x, float y, Vector3 velocity)
	{
		var ball = Cube("ball", x, y);
		// Shrunk to 10 pixels so it meets only the object straight in its path.
		ball.transform.localScale = new Vector3(10, 10, 1);
		ball.AddComponent<Rigidbody>().velocity = velocity;
		return ball;
	}

	[Fact]
	public void OptionsSubmenuShowsTheSavedSettingsAndClicksSwapTheButtons()
	{
		string[] names = { "highButton", "lowButton", "soundOptionOnButton", "soundOptionOffButton", "vibrationOptionOnButton", "vibrationOptionOffButton" };
		Scene(() => {
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString("Sound", "0");
			for (int i = 0; i < names.Length; i++)
				Cube(names[i], 100 + 200 * (i % 2), 100 + 200 * (i / 2));
			new GameObject("Options").AddComponent<AudioSource>().gameObject.AddComponent<OptionsSubmenu>();
		});
		Assert.True(Shown("soundOptionOnButton"));
		Assert.False(Shown("soundOptionOffButton"));
		Assert.False(Shown("vibrationOptionOnButton"));
		Assert.True(Shown("vibrationOptionOffButton"));

		Game.Run("tap 100 100");
		// High picks the last quality level and hides its own button.
		Assert.Equal(QualitySettings.names.Length - 1, QualitySettings.GetQualityLevel());
		Assert.False(Shown("highButton"));
		Game.Run("tap 100 100", "tap 300 100");
		// Low sets level 0 and shows the high button again.
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.True(Shown("highButton"));
		Assert.False(Shown("lowButton"));

		Game.Run("tap 100 300");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("1", PlayerPrefs.GetString("Sound"));
		Assert.True(Shown("soundOptionOffButton"));
		Game.Run("tap 300 300");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("0", PlayerPrefs.GetString("Sound"));
		Assert.True(GameObject.Find("Options").GetComponent<AudioSource>().isPlaying);

		Game.Run("tap 300 500");
		// The vibration setting is a static field.
		Assert.False(OptionsSubmenu.vibration);
		Assert.True(Shown("vibrationOptionOnButton"));
		Game.Run("tap 100 500");
		Assert.True(OptionsSubmenu.vibration);
		Assert.False(Shown("vibrationOptionOnButton"));
	}

	[Fact]
	public void ArcanoidBlockTakesHitsOnlyAfterItsDelayAndIsDestroyedByOne()
	{
		ArcanoidBlock destroyed = null;
		Scene(() => {
			var block = Cube("block", 320, 300);
			block.AddComponent<ArcanoidBlock>().OnDestroyEvent += b => destroyed = b;
		});
		// The collider turns on only after a 2-second delay: still off at 1.8 s, on at 2.0 s.
		Game.Run("wait 1.8");
		Assert.False(GameObject.Find("block").GetComponent<Collider>().enabled);
		Game.Run("wait 0.2");
		Assert.True(GameObject.Find("block").GetComponent<Collider>().enabled);

		// The ball starts at screen y 500, 150 pixels below the block's lower edge at 350, moving
		// up at 600 per second, so it arrives in about 0.24 s, within the wait.
		var ball = MovingBall(320, 500, new Vector3(0, 600, 0));
		Game.Run("wait 0.5");
		Assert.NotNull(destroyed);
		Assert.Null(GameObject.Find("block"));
		Assert.True(ball.GetComponent<Rigidbody>().velocity.y < 0);
	}

	[Fact]
	public void PowerUpWallIsHiddenUntilActivatedAndOneHitHidesItAgain()
	{
		ArcanoidPowerUpWall wall = null;
		Scene(() => wall = Cube("AdditionalBorderDown", 320, 300).AddComponent<ArcanoidPowerUpWall>());
		Assert.False(Shown("AdditionalBorderDown"));
		wall.Activate();
		Assert.True(Shown("AdditionalBorderDown"));

		MovingBall(320, 500, new Vector3(0, 600, 0));
		Game.Run("wait 0.5");
		Assert.False(Shown("AdditionalBorderDown"));
	}

	static ArcanoidPowerUp PowerUp(PowerUpDirection direction, float borderChance, Texture2D cash, Texture2D wall)
	{
		// Starts at world y -20 and falls at 600 per second; a paddle at screen 800 (world -320)
		// is reached in about 0.4 s, inside the 0.6 s waits.
		var powerUp = MovingBall(320, 500, new Vector3(0, -600, 0));
		powerUp.name = "PowerUp";
		// A trigger passes through objects rather than bouncing off them.
		powerUp.GetComponent<Collider>().isTrigger = true;
		var script = powerUp.AddComponent<ArcanoidPowerUp>();
		script.direction = direction;
		script.additionalBorderChance = borderChance;
		script.texturePowerUpCash = cash;
		script.texturePowerUpWall = wall;
		return script;
	}

	[Fact]
	public void PowerUpTakesItsTypesTextureAndTheSimplePaddleCollectsIt()
	{
		var cash = new Texture2D(1, 1) { name = "cash" };
		var wallTexture = new Texture2D(1, 1) { name = "wall" };
		Scene(() => {
			Cube("AdditionalBorderDown", 100, 100).AddComponent<ArcanoidPowerUpWall>();
			Cube("1SimplePaddle", 320, 800);
			PowerUp(PowerUpDirection.Down, 100, cash, wallTexture);
		});
		Assert.Same(wallTexture, GameObject.Find("PowerUp").GetComponent<Renderer>().material.mainTexture);
		Assert.False(Shown("AdditionalBorderDown"));
		Game.Run("wait 0.6");
		Assert.Null(GameObject.Find("PowerUp"));
		// With border chance 100 the power-up takes the wall texture, and 1SimplePaddle collecting
		// it shows the down wall.
		Assert.True(Shown("AdditionalBorderDown"));

		Scene(() => {
			Cube("AdditionalBorderUp", 100, 100).AddComponent<ArcanoidPowerUpWall>();
			Cube("OtherPaddle", 320, 800);
			PowerUp(PowerUpDirection.Up, 0, cash, wallTexture);
		});
		// With direction Up the power-up no longer exists once the scene has run its first frame.
		Assert.Null(GameObject.Find("PowerUp"));

		Scene(() => {
			Cube("AdditionalBorderDown", 100, 100).AddComponent<ArcanoidPowerUpWall>();
			Cube("OtherPaddle", 320, 800);
			PowerUp(PowerUpDirection.Down, 0, cash, wallTexture);
		});
		Assert.Same(cash, GameObject.Find("PowerUp").GetComponent<Renderer>().material.mainTexture);
		Game.Run("wait 0.6");
		// Chance 0 gives the cash texture, and a paddle with another name does not collect it.
		Assert.NotNull(GameObject.Find("PowerUp"));
	}

	[Fact]
	public void SpawningPlayersSpawnsTheBallAndThePaddleOfItsRole()
	{
		// The same build runs twice: once with no server and once as the server, to show which
		// paddle each role spawns.
		Action build = () => {
			var spawning = new GameObject("Spawning").AddComponent<SpawningPlayers>();
			spawning.GOball = Cube("Ball", 1000, 1000);
			spawning.player1 = Cube("Player1", 1000, 1000);
			spawning.player2 = Cube("Player2", 1000, 1000);
		};
		Scene(build);
		Assert.Equal(SpawningPlayers.ball, GameObject.Find("ball"));
		Assert.Equal(6, GameObject.Find("Player2(Clone)").transform.position.y);
		Assert.Null(GameObject.Find("Player1(Clone)"));

		// No Network.Disconnect here, so the server started next is in place when the scene
		// builds.
		EngineHost.Reset();
		Network.InitializeServer(1, 23466, false);
		EngineHost.Build(build);
		EngineHost.Frame();
		Assert.Equal(-6, GameObject.Find("Player1(Clone)").transform.position.y);
		Assert.Null(GameObject.Find("Player2(Clone)"));
		// The template Player1 cube is not moved: it stays at world (1000 - 320, 480 - 1000, 0).
		Assert.Equal(new Vector3(1000 - 320, 480 - 1000, 0), GameObject.Find("Player1").transform.position);
	}

	[Fact]
	public void ConnectionTurnsNetworkMessagesIntoItsEventsAndRPCs()
	{
		// The Connection events are static, so the handlers are removed in finally.
		var raised = new System.Collections.Generic.List<string>();
		Action master = () => raised.Add("master"), failed = () => raised.Add("failed"), connected = () => raised.Add("connected"), disconnected = () => raised.Add("disconnected");
		Connection.ConnectedToMasterServerEvent += master;
		Connection.FailedToConnectEvent += failed;
		Connection.ConnectedToServerEvent += connected;
		Connection.DisconnectedFromServerEvent += disconnected;
		try
		{
			Scene(() => {
				var go = new GameObject("Connection");
				go.AddComponent<NetworkView>();
				go.AddComponent<Connection>();
			});
			// Registered scenes let the RPCs and the join load these levels, each building one
			// marker object.
			EngineHost.RegisterScene("load", () => new GameObject("Load"));
			EngineHost.RegisterScene("menu", () => new GameObject("Menu"));
			EngineHost.RegisterScene("SinglePlayer", () => new GameObject("Match"));
			var room = new HostData { gameType = _g.gameTypeName, gameName = "Room" };
			// This connect comes before any server exists, which is why failed is the first event
			// raised.
			Network.Connect(room);
			MasterServer.RegisterHost(_g.gameTypeName, "Room");
			Network.InitializeServer(1, 23466, false);
			MasterServer.RegisterHost(_g.gameTypeName, "Room");
			MasterServer.RequestHostList(_g.gameTypeName);
			Network.Connect(MasterServer.PollHostList()[0]);
			EngineHost.Frame();
			Assert.Equal("SinglePlayer", Application.loadedLevelName);
			Assert.Equal(GameMode.MultiplayerViaInternet, _g.choosedGameMode);

			var connection = new GameObject("Connection");
			connection.AddComponent<NetworkView>();
			connection.AddComponent<Connection>();
			// SendPosition moves the static SpawningPlayers.ball, so one is set first.
			SpawningPlayers.ball = new GameObject("ball");
			connection.GetComponent<NetworkView>().RPC("SendPosition", RPCMode.All, new Vector3(1, 2, 3));
			Assert.Equal(new Vector3(1, 2, 3), SpawningPlayers.ball.transform.position);
			connection.GetComponent<NetworkView>().RPC("LoadLevelMenu", RPCMode.All);
			EngineHost.Frame();
			Assert.Equal("menu", Application.loadedLevelName);

			new GameObject("Connection").AddComponent<Connection>();
			EngineHost.Frame();
			Network.Disconnect();
			// The events are expected in this exact order.
			Assert.Equal(new[] { "failed", "master", "connected", "disconnected" }, raised);
		}
		finally
		{
			Connection.ConnectedToMasterServerEvent -= master;
			Connection.FailedToConnectEvent -= failed;
			Connection.ConnectedToServerEvent -= connected;
			Connection.DisconnectedFromServerEvent -= disconnected;
		}
	}

	[Fact]
	public void CompletitionHelperCallsItsCompletion()
	{
		bool completed = false;
		CompletitionHelper helper = null;
		Scene(() => helper = new GameObject("Helper").AddComponent<CompletitionHelper>());
		helper.OnComplete = () => completed = true;
		helper.OnCompletition();
		Assert.True(completed);
	}
}
