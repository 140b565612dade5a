/*
 * Builds the online lobby controller by hand on the menu, creates a server, lists it and joins it,
 * then checks that the match loads in internet multiplayer mode with the network paddle made
 * draggable and the lower paddle of local play absent. A tap then starts play and the ball's
 * NetworkView is enabled.
 */
using UnityEngine;
using Xunit;

public class OnlinePlayTests
{
	[Fact]
	public void CreateListJoinAndTheMatchLoadsInNetworkMode()
	{
		Game.Start();
		Game.Run("wait 1");
		var lobby = new GameObject("Lobby");
		var connection = new GameObject("Connection");
		connection.AddComponent<NetworkView>();
		connection.AddComponent<Connection>();
		// One frame lets the Connection script start before the controller is built.
		EngineHost.Frame();
		var controller = new MenuOpponentsNetworkController(lobby);

		controller.Visible = false;
		Assert.DoesNotContain("CREATE", Game.Screen());
		controller.Visible = true;
		Game.Tap("text=\"CREATE\"");
		Assert.True(Network.isServer);
		Assert.DoesNotContain("Server Name", Game.Screen());
		Game.Tap("text=\"REFRESH\"");
		Game.Tap("text=\"REFRESH\"");
		// Two refreshes still list the room once.
		Assert.Single(Game.Screen().Split('\n'), l => l.Contains("text=\"Server Name\""));

		Game.Tap("text=\"Server Name\"");
		Game.RunUntil(() => Application.loadedLevelName == "SinglePlayer");
		Assert.Equal(GameMode.MultiplayerViaInternet, _g.choosedGameMode);
		Game.Run("wait 0.1");
		var paddle = GameObject.Find("NetworkPlayerLower(Clone)");
		Assert.True(paddle.GetComponent<BoxCollider>().enabled);
		Assert.True(paddle.GetComponent<Dragging>().enabled);
		Assert.Equal(paddle, paddle.GetComponent<Dragging>().paddle);
		// Uses Unity's implicit bool on GameObject: no LowerPaddle exists in network mode.
		Assert.False(GameObject.Find("LowerPaddle"));

		Game.Run("tap 320 480", "wait 3");
		Assert.True(GameObject.Find("ball").GetComponent<NetworkView>().enabled);
	}
}
