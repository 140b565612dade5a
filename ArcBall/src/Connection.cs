/*
 * Forwards Unity's legacy networking callbacks, which arrive because this component sits on a
 * GameObject, to static events that other code subscribes to. It also carries the RPCs that move
 * every peer into the multiplayer scene. Each handler invokes its event directly, so a subscriber
 * must exist before the matching callback fires.
 */
using UnityEngine;

public class Connection : MonoBehaviour {

	
	
	
	#region Connect Events
	public static event System.Action ConnectedToMasterServerEvent;
	public static event System.Action DisconnectedFromServerEvent;
	public static event System.Action FailedToConnectEvent;
	public static event System.Action FailedToConnectToMasterServerEvent;
    public static event System.Action ConnectedToServerEvent;
    public static event System.Action<NetworkPlayer> PlayerConnectedToServerEvent;
    public static event System.Action<NetworkPlayer> PlayerDisconnectedEvent;
	#endregion
	void Update() {
	}
	
	#region MasterServer
	/// <summary>
	/// Only a successful registration is forwarded as an event, but every master server event is
	/// logged.
	/// </summary>
	void OnMasterServerEvent(MasterServerEvent msEvent) {
		if (msEvent == MasterServerEvent.RegistrationSucceeded)
			ConnectedToMasterServerEvent();
		Debug.Log("OnMasterServerEvent(): " + msEvent.ToString());
	}
	#endregion
	
	#region ConnectionEvents
	/// <summary>
	/// The non-client branch reports the first entry of Network.connections. Afterwards every peer
	/// is told to run LoadLevel, and peers that join later also receive it because the call is
	/// buffered.
	/// </summary>
	void OnConnectedToServer() {
        if (Network.isClient) {
            ConnectedToServerEvent();
        }
        else {
            PlayerConnectedToServerEvent(Network.connections[0]);
        }
        GetComponent<NetworkView>().RPC("LoadLevel", RPCMode.AllBuffered);
	}
	
	void OnPlayerDisconnected(NetworkPlayer player) {
        PlayerDisconnectedEvent(player);
	}
	
	void OnFailedToConnect(NetworkConnectionError error) {
		FailedToConnectEvent();
	}
	
	void OnFailedToConnectToMasterServer(NetworkConnectionError error) {
		FailedToConnectToMasterServerEvent();
	}
	
	void OnDisconnectedFromServer(NetworkDisconnection info) {
        DisconnectedFromServerEvent();
	}
	#endregion
	
    /// <summary>
    /// Moves the ball that SpawningPlayers created in its Start, so SpawningPlayers.ball must
    /// already be set when this RPC arrives.
    /// </summary>
    [RPC] void SendPosition(Vector3 location)
    {
        SpawningPlayers.ball.transform.position = location;
    }


    [RPC]
    void LoadLevel() {

        // The global mode is set before the scene load, so the value is already in place when the
        // new scene starts.
        _g.choosedGameMode = GameMode.MultiplayerViaInternet;
        Application.LoadLevel("SinglePlayer");
    }

    [RPC]
    void LoadLevelMenu() {
        // Loads by build index rather than by scene name.
        Application.LoadLevel(1);
    }



}
