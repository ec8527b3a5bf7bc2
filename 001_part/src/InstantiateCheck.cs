/*
 * When spawned over Unity networking, finds the NetworkManager by tag and, if this instance runs
 * as Client, removes the object's buffered RPCs and network-destroys it.
 */
using UnityEngine;

public class InstantiateCheck : MonoBehaviour {
	public NetworkView nView;

	public InstantiateCheck () {
	}

	// Use this for initialization
	public virtual void Start () {
		nView = GetComponent<NetworkView>();
	}

    public virtual void OnNetworkInstantiate (NetworkMessageInfo info) {
		Debug.Log(nView.viewID + " spawned");
		var obj = GameObject.FindGameObjectWithTag("NetworkManager");
		var networkManager = obj.GetComponent<NetworkManager>();

		if(networkManager.client_type == "Client") {
			Network.RemoveRPCs(nView.viewID);
			Network.Destroy(gameObject);
		}
    }
}
