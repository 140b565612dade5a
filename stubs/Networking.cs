// Stand-in for Unity's old networking (UnityEngine: Network, MasterServer, NetworkView, HostData,
// NetworkPlayer, the RPC attribute) and for the master server: this one process plays both
// ends. InitializeServer makes it the server, RegisterHost keeps its room, Connect to a kept room
// makes it a client as well, and RPCs call the [RPC] method on the view's own object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public class RPCAttribute : Attribute { }

	public enum RPCMode { Server = 0, Others = 1, OthersBuffered = 5, All = 2, AllBuffered = 6 }

	public enum NetworkConnectionError
	{
		NoError = 0, RSAPublicKeyMismatch = 21, InvalidPassword = 23, ConnectionFailed = 15, TooManyConnectedPlayers = 18,
		ConnectionBanned = 22, AlreadyConnectedToServer = 16, AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2,
		IncorrectParameters = -3, EmptyConnectTarget = -4, InternalDirectConnectFailed = -5, NATTargetNotConnected = 69,
		NATTargetConnectionLost = 71, NATPunchthroughFailed = 73
	}

	public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }

	public enum ConnectionTesterStatus
	{
		Error = -2, Undetermined = -1, PrivateIPNoNATPunchthrough = 0, PrivateIPHasNATPunchThrough = 1, PublicIPIsConnectable = 2,
		PublicIPPortBlocked = 3, PublicIPNoServerStarted = 4, LimitedNATPunchthroughPortRestricted = 5, LimitedNATPunchthroughSymmetric = 6,
		NATpunchthroughFullCone = 7, NATpunchthroughAddressRestrictedCone = 8
	}

	public enum MasterServerEvent { RegistrationFailedGameName, RegistrationFailedGameType, RegistrationFailedNoServer, RegistrationSucceeded, HostListReceived }

	public struct NetworkPlayer
	{
		internal int id;
		internal NetworkPlayer(int id) { this.id = id; }
	}

	public class HostData
	{
		public string gameType, gameName;
		public string[] ip;
		public int port;
	}

	public static class Network
	{
		internal static int listenPort;
		static List<KeyValuePair<NetworkPlayer, GameObject>> instantiated = new List<KeyValuePair<NetworkPlayer, GameObject>>();
		public static bool isServer { get; private set; }
		public static bool isClient { get; private set; }
		public static NetworkPlayer[] connections { get; private set; } = new NetworkPlayer[0];
		public static NetworkPlayer player { get { return new NetworkPlayer(isClient ? 1 : 0); } }

		public static void InitializeSecurity() { }

		/// <summary>
		/// Opens no socket, ignores the player count and useNat, and always answers NoError, where
		/// Unity starts a listening server.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			isServer = true;
			Network.listenPort = listenPort;
			return NetworkConnectionError.NoError;
		}

		/// <summary>This process knows of no public address.</summary>
		public static bool HavePublicAddress() { return false; }

		/// <summary>No NAT facilitator answers here.</summary>
		public static ConnectionTesterStatus TestConnection() { return ConnectionTesterStatus.Undetermined; }
		public static ConnectionTesterStatus TestConnectionNAT() { return ConnectionTesterStatus.Undetermined; }

		/// <summary>
		/// Succeeds only for a room this process registered while it is the server.
		/// OnConnectedToServer or OnFailedToConnect is sent before this returns, unlike Unity,
		/// which connects over the network and sends them later.
		/// </summary>
		public static NetworkConnectionError Connect(HostData host)
		{
			if (!MasterServer.hosts.Contains(host) || !isServer)
			{
				EngineHost.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
				return NetworkConnectionError.ConnectionFailed;
			}
			isClient = true;
			connections = new[] { new NetworkPlayer(1) };
			EngineHost.Broadcast("OnConnectedToServer");
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			bool wasConnected = isServer || isClient;
			isServer = isClient = false;
			connections = new NetworkPlayer[0];
			MasterServer.hosts.Clear();
			if (wasConnected)
				EngineHost.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}

		/// <summary>
		/// Empty here. Unity removes the player's buffered RPCs.
		/// </summary>
		public static void RemoveRPCs(NetworkPlayer player) { }

		public static void DestroyPlayerObjects(NetworkPlayer player)
		{
			foreach (var owned in instantiated.Where(o => o.Key.id == player.id).ToArray())
			{
				Object.Destroy(owned.Value);
				instantiated.Remove(owned);
			}
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			var copy = Object.Instantiate(prefab, position, rotation);
			var go = (copy as GameObject) ?? ((Component)copy).gameObject;
			instantiated.Add(new KeyValuePair<NetworkPlayer, GameObject>(player, go));
			return copy;
		}

		/// <summary>
		/// A fixed 0 in this stub, not a measured ping.
		/// </summary>
		public static int GetAveragePing(NetworkPlayer player) { return 0; }
		public static int GetLastPing(NetworkPlayer player) { return 0; }
	}

	public static class MasterServer
	{
		internal static List<HostData> hosts = new List<HostData>();
		static HostData[] received = new HostData[0];

		/// <summary>Keeps this server's room under the game type.</summary>
		public static void RegisterHost(string gameTypeName, string gameName)
		{
			if (!Network.isServer)
			{
				EngineHost.Broadcast("OnMasterServerEvent", MasterServerEvent.RegistrationFailedNoServer);
				return;
			}
			hosts.Add(new HostData { gameType = gameTypeName, gameName = gameName, ip = new[] { "127.0.0.1" }, port = Network.listenPort });
			EngineHost.Broadcast("OnMasterServerEvent", MasterServerEvent.RegistrationSucceeded);
		}

		public static void RequestHostList(string gameTypeName) { received = hosts.Where(h => h.gameType == gameTypeName).ToArray(); }
		public static HostData[] PollHostList() { return received; }
	}

	public class NetworkView : Behaviour
	{
		/// <summary>Everything in this process is its own.</summary>
		public bool isMine { get { return true; } }

		/// <summary>Calls the [RPC] method of that name on this view's object.</summary>
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			// The mode is ignored, so Server and Others calls also run on this process, unlike
			// Unity, which sends them to the other peers.
			foreach (var script in gameObject.components.OfType<MonoBehaviour>().ToArray())
				for (var type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
					foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetCustomAttribute<RPCAttribute>() != null)
							script.Send(name, args);
		}
	}
}
