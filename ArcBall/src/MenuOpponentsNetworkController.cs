/*
 * Drives the network opponents menu. It subscribes to the static Connection events, lists hosts
 * from the master server, and lets the view refresh the list, create a room or join one. Joining a
 * server sets the game mode to network play, and a player who disconnects has their RPCs and
 * objects removed.
 */
using UnityEngine;

public class MenuOpponentsNetworkController : ViewController  {
	
	HostData selectedServer;
	MenuOpponentsNetworkView monv;
	public MenuOpponentsNetworkController(GameObject view) {
		// These static event subscriptions are never removed in this class.
		Connection.FailedToConnectToMasterServerEvent += HandleFailedToConnectToMasterServerEvent;
		Connection.ConnectedToMasterServerEvent += HandleConnectedToMasterServerEvent;
		Connection.PlayerConnectedToServerEvent += HandlePlayerConnectedToServerEvent;
		Connection.DisconnectedFromServerEvent += HandleDisconnectedFromServerEvent;
		Connection.PlayerDisconnectedEvent += PlayerDisconnectedEventHandler;
		Connection.ConnectedToServerEvent += ConnectedToServerEventHandler;
		monv = new MenuOpponentsNetworkView(view);

		monv.ShowHostList(GetHostList());

		monv.OnButtonRefreshPressedEvent += OnButtonRefreshPressedEventHandler;
		monv.OnButtonCreatePressedEvent += OnButtonCreatePressedEventHandler;
		monv.OnRoomSelectedEvent += OnRoomSelectedEventHandler;
	}
	void ConnectedToServerEventHandler ()
	{
		_g.choosedGameMode = GameMode.MultiplayerViaInternet;
	}

	void OnRoomSelectedEventHandler (HostData hostData)
	{
		ConnectToRoom(hostData);
	}

	void OnButtonCreatePressedEventHandler (string serverName)
	{
		CreateRoom(serverName);
	}

	void OnButtonRefreshPressedEventHandler ()
	{
		monv.ShowHostList(GetHostList());
	}
	
	/// <summary>
	/// Shows or hides the whole view hierarchy.
	/// </summary>
	public bool Visible{ set {
			monv.SetActiveRecursively(value);
		}
	}
	
	HostData[] GetHostList()
	{
		// The request and the poll run back to back, so the list is whatever the master server
		// poll holds at that moment.
		MasterServer.RequestHostList(_g.gameTypeName);
		return MasterServer.PollHostList();	
	}
	
	private void PlayerDisconnectedEventHandler (NetworkPlayer player)
	{
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}
	
	private void ConnectToRoom (HostData host)
	{
		Network.Connect(host);
	}
	
	private void Disconnect()
	{
		Network.Disconnect();
	}
	
	private bool CreateRoom (string serverName)
	{
		try
		{
			Debug.Log("Creating room...");
			Network.InitializeSecurity();
			// Allows one connection on port 23466 and uses NAT when the machine has no public
			// address. The host is then registered under the game type so that GetHostList can
			// find it.
			Network.InitializeServer(1, 23466, !Network.HavePublicAddress());
			MasterServer.RegisterHost(_g.gameTypeName, serverName);
			return true;
		}
		catch (UnityException)
		{
			Debug.Log("Please type in numbers for port");
			return false;
		}
	}
	
	#region auto-created code
	private void HandleDisconnectedFromServerEvent()
	{
		
	}

	private void HandlePlayerConnectedToServerEvent(NetworkPlayer networkPlayer)
	{
		
	}

	private void HandleFailedToConnectToMasterServerEvent()
	{
		
	}

	private void HandleConnectedToMasterServerEvent()
	{
		
	}
	#endregion
}
