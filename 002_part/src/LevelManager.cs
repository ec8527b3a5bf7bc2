using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Holds a level reference; it has no per-frame logic.
/// </summary>
public class LevelManager : MonoBehaviour {

	public GameObject level;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
