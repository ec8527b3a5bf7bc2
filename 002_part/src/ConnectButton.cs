/*
 * Reads an address typed into a UI text object and passes it to the network manager's SetupClient.
 * It then shows a connecting panel for showSplashTimeout seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ConnectButton : MonoBehaviour {

	public GameObject ip_text;
	public GameObject network_manager;
	public GameObject connecting_object;
	public float showSplashTimeout = 10f;

	public void ConnectToServer() {
		if(ip_text && network_manager) {
			Debug.Log("Trying to connect");
			var ip = ip_text.GetComponent<Text>();
			Debug.Log(ip.text);
			var net_man_s = network_manager.GetComponent<CustomNetManager>();
			net_man_s.SetupClient(ip.text);
			StartCoroutine("ConnectionScreen");
		}
	}

	/// <summary>
	/// Hides the panel after the wait, whether or not a connection was made.
	/// </summary>
	IEnumerator ConnectionScreen() {
		connecting_object.SetActive(true);
		yield return new WaitForSeconds(showSplashTimeout);
		connecting_object.SetActive(false);
	}
}
