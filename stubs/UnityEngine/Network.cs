// Stand-in for the Unity engine: the legacy networking (Network, NetworkView, MasterServer) in one
// process standing for every machine. Nothing goes over a network; hosts sit on the loopback address.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct NetworkViewID {
		internal int id;
		public override string ToString() { return "ViewID " + id; }
	}

	public struct NetworkMessageInfo {
	}

	public class NetworkView : Behaviour {
		public NetworkViewID viewID;
	}

	public class HostData {
		public string gameType;
		public string gameName;
		public string comment;
		public int connectedPlayers;
		public int playerLimit;
		public string[] ip;
		public int port;
	}

	public static class Network {
		internal static int connections;
		internal static int port;
		static int last_view_id;

		internal static void Reset() {
			connections = 0;
			port = 0;
			last_view_id = 0;
			MasterServer.hosts.Clear();
			MasterServer.requested = null;
		}

		/// <summary>
		/// Always false in this stub, where Unity checks the machine's own addresses.
		/// </summary>
		public static bool HavePublicAddress() { return false; }

		public static void InitializeServer(int connections, int listenPort, bool useNat) {
			Network.connections = connections;
			port = listenPort;
			Debug.Log("Network: server on port " + listenPort + " for " + connections + " connections" + (useNat ? ", NAT punch-through" : ""));
			EngineDriver.SendToScene("OnServerInitialized");
		}

		/// <summary>
		/// The scene gets OnConnectedToServer at once here, while Unity reports it only after an
		/// asynchronous connection.
		/// </summary>
		public static void Connect(HostData host) {
			host.connectedPlayers++;
			Debug.Log("Network: connected to " + host.ip[0] + ":" + host.port);
			EngineDriver.SendToScene("OnConnectedToServer");
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) {
			var copy = Object.Instantiate(prefab, position, rotation);
			var go = copy as GameObject ?? ((Component)copy).gameObject;
			var view = go.GetComponent<NetworkView>();
			if(view)
				view.viewID = new NetworkViewID { id = ++last_view_id };
			Debug.Log("Network: instantiated " + go.name + " at " + go.transform.position);
			EngineDriver.SendToObject(go, "OnNetworkInstantiate", new NetworkMessageInfo());
			return copy;
		}

		public static void RemoveRPCs(NetworkViewID viewID) { Debug.Log("Network: removed the RPCs of " + viewID); }

		public static void Destroy(GameObject target) {
			Debug.Log("Network: destroyed " + target.name);
			Object.Destroy(target);
		}
	}

	public static class MasterServer {
		internal static List<HostData> hosts = new List<HostData>();
		internal static string requested;

		// A machine registers one host; registering again replaces it.
		public static void RegisterHost(string gameTypeName, string gameName, string comment) {
			hosts.RemoveAll(h => h.gameType == gameTypeName && h.gameName == gameName);
			hosts.Add(new HostData { gameType = gameTypeName, gameName = gameName, comment = comment, playerLimit = Network.connections, port = Network.port, ip = new[] { "127.0.0.1" } });
			Debug.Log("MasterServer: registered " + gameName + " as " + gameTypeName);
		}

		public static void RequestHostList(string gameTypeName) { requested = gameTypeName; }

		public static HostData[] PollHostList() { return hosts.Where(h => h.gameType == requested).ToArray(); }
	}
}
