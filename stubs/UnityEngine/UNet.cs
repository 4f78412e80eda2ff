// Stand-in for Unity's UNet high-level API, in process: a NetworkDiscovery server's broadcast reaches
// the listening NetworkDiscovery clients, and a NetworkManager client connects to a server started here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
	[AttributeUsage(AttributeTargets.Field)] public class SyncVarAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { }

	public class NetworkConnection
	{
		public string address { get; internal set; }
		public bool isConnected { get; internal set; }
		internal NetworkConnection peer;
		internal NetworkManager owner;
	}

	/// <summary>In process a [Command] method runs where it is called, as on a host.</summary>
	public class NetworkBehaviour : MonoBehaviour { }

	public class NetworkManager : MonoBehaviour
	{
		static readonly List<NetworkManager> servers = new List<NetworkManager>();
		// Addresses that name this machine, as a broadcast or the host would give them.
		static readonly string[] local = { "localhost", "127.0.0.1", "::ffff:127.0.0.1" };
		public static NetworkManager singleton;
		public string networkAddress = "localhost";
		bool serverActive;
		NetworkConnection client;
		readonly List<NetworkConnection> serverConnections = new List<NetworkConnection>();

		void Awake() { if (singleton == null) singleton = this; }
		void OnDestroy() { if (singleton == this) singleton = null; StopHost(); }

		public void StartServer()
		{
			if (serverActive) return;
			serverActive = true;
			servers.Add(this);
		}
		public void StartHost() { StartServer(); StartClient(); }
		/// <summary>Connects at the end of the frame to a server started in this process, when networkAddress names this
		/// machine or that server; with none, OnClientDisconnect follows.</summary>
		public void StartClient()
		{
			if (client != null) return;
			var conn = client = new NetworkConnection { address = networkAddress, owner = this };
			Engine.endOfFrame.Add(() =>
			{
				if (client != conn) return;
				var server = servers.FirstOrDefault(s => local.Contains(networkAddress) || s.networkAddress == networkAddress);
				if (server == null) { client = null; OnClientDisconnect(conn); return; }
				var serverSide = new NetworkConnection { address = "::ffff:127.0.0.1", owner = server, isConnected = true, peer = conn };
				conn.peer = serverSide; conn.isConnected = true;
				server.serverConnections.Add(serverSide);
				OnClientConnect(conn);
			});
		}
		void StopClient()
		{
			var conn = client;
			if (conn == null) return;
			client = null;
			if (conn.peer != null) { conn.peer.isConnected = false; conn.peer.owner.serverConnections.Remove(conn.peer); }
			conn.isConnected = false;
		}
		void StopServer()
		{
			if (!serverActive) return;
			serverActive = false;
			servers.Remove(this);
			foreach (var sc in serverConnections.ToArray())
			{
				sc.isConnected = false;
				var c = sc.peer;
				if (c.owner.client == c) { c.isConnected = false; c.owner.client = null; c.owner.OnClientDisconnect(c); }
			}
			serverConnections.Clear();
		}
		public void StopHost() { StopClient(); StopServer(); }

		public virtual void OnClientConnect(NetworkConnection conn) { }
		/// <summary>As in UNet, the base stops the client.</summary>
		public virtual void OnClientDisconnect(NetworkConnection conn) => StopClient();

		internal static void Reset() { servers.Clear(); singleton = null; }
	}

	public class NetworkDiscovery : MonoBehaviour
	{
		static readonly List<NetworkDiscovery> active = new List<NetworkDiscovery>();
		public string broadcastData = "HELLO";
		bool isServer, isClient, initialized;
		float nextBroadcast;

		public bool Initialize()
		{
			if (initialized) { Debug.LogError("NetworkDiscovery Initialize - already initialized"); return false; }
			return initialized = true;
		}
		public bool StartAsClient() => Begin(false);
		public bool StartAsServer() => Begin(true);
		bool Begin(bool server)
		{
			if (!initialized) { Debug.LogError("NetworkDiscovery " + (server ? "StartAsServer" : "StartAsClient") + " - not initialized"); return false; }
			if (isServer || isClient) return false;
			isServer = server; isClient = !server;
			nextBroadcast = Time.unscaledTime;
			active.Add(this);
			return true;
		}
		public void StopBroadcast()
		{
			isServer = isClient = initialized = false;
			active.Remove(this);
		}
		public virtual void OnReceivedBroadcast(string fromAddress, string data) { }

		/// <summary>A server sends its data once a second to every listening client.</summary>
		void Update()
		{
			if (!isServer || Time.unscaledTime < nextBroadcast) return;
			nextBroadcast = Time.unscaledTime + 1;
			foreach (var d in active.ToArray())
				if (d.isClient && d != this && d.isActiveAndEnabled)
					d.OnReceivedBroadcast("::ffff:127.0.0.1", broadcastData);
		}
		void OnDestroy() => StopBroadcast();

		internal static void Reset() => active.Clear();
	}
}
