// Stand-in for the Unity engine: UNet (UnityEngine.Networking) in one process standing for the server
// and every client. A Command or ClientRpc runs at once when called; a SyncVar is a plain field.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking {
	[AttributeUsage(AttributeTargets.Field)]
	public class SyncVarAttribute : Attribute {
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class CommandAttribute : Attribute {
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ClientRpcAttribute : Attribute {
	}

	public class NetworkConnection {
		public int connectionId;
		public int hostId;
		public string address;
		internal GameObject player;
		public override string ToString() { return "connection " + connectionId + " from " + address; }
	}

	public class NetworkIdentity : Behaviour {
		public NetworkConnection connectionToClient;
		public short playerControllerId;

		internal override void OnCopied() { connectionToClient = null; }
	}

	public class NetworkBehaviour : MonoBehaviour {
		public bool isServer { get { return NetworkServer.active; } }
		// True on the object that is a client connection's player.
		public bool isLocalPlayer { get { return NetworkServer.connections.Any(c => c.player == gameObject); } }
	}

	public static class NetworkServer {
		public static bool active { get; internal set; }
		internal static List<NetworkConnection> connections = new List<NetworkConnection>();
		internal static int last_connection_id;

		internal static void Reset() {
			active = false;
			connections.Clear();
			last_connection_id = 0;
			NetworkManager.networkSceneName = "";
		}

		public static void Spawn(GameObject obj) { Debug.Log("NetworkServer: spawned " + obj.name); }

		public static bool ReplacePlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId) {
			conn.player = player;
			var identity = player.GetComponent<NetworkIdentity>();
			if(identity) {
				identity.connectionToClient = conn;
				identity.playerControllerId = playerControllerId;
			}
			Debug.Log("NetworkServer: " + player.name + " is the player of connection " + conn.connectionId);
			return true;
		}
	}

	public class NetworkManager : MonoBehaviour {
		public string networkAddress = "localhost";
		public GameObject playerPrefab;
		public static string networkSceneName { get; internal set; } = "";

		public void StartServer() {
			NetworkServer.active = true;
			Debug.Log("NetworkManager: server started");
		}

		// Joins one more client, whose address is the IPv4-mapped form of networkAddress; the server
		// spawns playerPrefab as its player.
		public void StartClient() {
			var conn = new NetworkConnection { connectionId = ++NetworkServer.last_connection_id, address = "::ffff:" + (networkAddress == "localhost" ? "127.0.0.1" : networkAddress) };
			NetworkServer.connections.Add(conn);
			Debug.Log("NetworkManager: client " + conn.connectionId + " joined from " + conn.address);
			var player = Instantiate(playerPrefab);
			NetworkServer.Spawn(player);
			NetworkServer.ReplacePlayerForConnection(conn, player, 0);
		}

		// Ends every client connection and destroys their player objects.
		public void StopClient() {
			foreach(var conn in NetworkServer.connections)
				Destroy(conn.player);
			NetworkServer.connections.Clear();
			Debug.Log("NetworkManager: clients stopped");
		}

		public void ServerChangeScene(string newSceneName) {
			networkSceneName = newSceneName;
			Debug.Log("NetworkManager: server scene changed to " + newSceneName);
		}
	}

	public class NetworkManagerHUD : MonoBehaviour {
		public bool showGUI = true;
	}
}
