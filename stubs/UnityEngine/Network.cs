// Stand-in for the Unity engine: the legacy Network, MasterServer and NetworkView as plain state; nothing connects.
using System;

namespace UnityEngine
{
	public enum RPCMode { Server = 0, Others = 1, All = 2, OthersBuffered = 5, AllBuffered = 6 }
	public enum MasterServerEvent { RegistrationFailedGameName = 0, RegistrationFailedGameType = 1, RegistrationFailedNoServer = 2, RegistrationSucceeded = 3, HostListReceived = 4 }

	public enum ConnectionTesterStatus
	{
		Error = -2, Undetermined = -1, PrivateIPNoNATPunchthrough = 0, PrivateIPHasNATPunchThrough = 1, PublicIPIsConnectable = 2,
		PublicIPPortBlocked = 3, PublicIPNoServerStarted = 4, LimitedNATPunchthroughPortRestricted = 5, LimitedNATPunchthroughSymmetric = 6,
		NATpunchthroughFullCone = 7, NATpunchthroughAddressRestrictedCone = 8
	}

	public enum NetworkConnectionError
	{
		InternalDirectConnectFailed = -5, EmptyConnectTarget = -4, IncorrectParameters = -3, CreateSocketOrThreadFailure = -2,
		AlreadyConnectedToAnotherServer = -1, NoError = 0, ConnectionFailed = 15, TooManyConnectedPlayers = 18
	}

	public struct NetworkPlayer
	{
		/// <summary>
		/// Unity reports the player's real address here, but this stub always returns a fixed
		/// loopback value.
		/// </summary>
		public string ipAddress { get { return "127.0.0.1"; } }
		public int port { get { return Network.listenPort; } }
	}

	public sealed class HostData
	{
		public string gameName { get; set; } = "";
		public int connectedPlayers { get; set; }
		public string comment { get; set; } = "";
		public string guid { get; set; } = "";
	}

	public static class Network
	{
		static bool server;
		internal static int listenPort;

		public static string natFacilitatorIP { get; set; } = "";
		public static int natFacilitatorPort { get; set; }
		public static string proxyIP { get; set; } = "";
		public static int proxyPort { get; set; }
		public static bool useProxy { get; set; }
		public static int maxConnections { get; set; }
		public static bool isServer { get { return server; } }
		public static bool isClient { get { return false; } }

		public static bool HavePublicAddress() { return false; }

		// The legacy service is gone: a server starts and waits alone; a connection always fails; the test cannot reach its facilitator.
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			Network.listenPort = listenPort;
			server = true;
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string IP, int remotePort) { return NetworkConnectionError.ConnectionFailed; }
		public static NetworkConnectionError Connect(string GUID) { return NetworkConnectionError.ConnectionFailed; }
		public static NetworkConnectionError Connect(HostData hostData) { return NetworkConnectionError.ConnectionFailed; }
		public static void Disconnect() { server = false; }
		public static ConnectionTesterStatus TestConnection() { return ConnectionTesterStatus.Error; }
		public static ConnectionTesterStatus TestConnection(bool forceTest) { return ConnectionTesterStatus.Error; }
	}

	public static class MasterServer
	{
		public static string ipAddress { get; set; } = "";
		public static int port { get; set; }
		public static void RegisterHost(string gameTypeName, string gameName, string comment) { }
		public static void UnregisterHost() { }
		public static void RequestHostList(string gameTypeName) { }
		public static HostData[] PollHostList() { return new HostData[0]; }
		public static void ClearHostList() { }
	}

	public class NetworkView : Behaviour
	{
		/// <summary>
		/// Unity sends the call to the players that the mode names, and All also runs it locally;
		/// this stub does nothing for any mode, not even locally.
		/// </summary>
		public void RPC(string name, RPCMode mode, params object[] args) { }
	}
}
