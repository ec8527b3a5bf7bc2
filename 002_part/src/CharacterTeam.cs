using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Plain MonoBehaviour, so team is never synchronised; each peer sets it.
/// </summary>
public class CharacterTeam : MonoBehaviour {

	// which team are we on on
	// default 0 - team blue, 1 is red
	public int team = 0;

	// no reason to network this as we set it on connect
	
	
	// Use this for initialization
	void Start () {
	
	}
}
