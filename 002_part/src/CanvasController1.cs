using UnityEngine;

/// <summary>
/// Has no behaviour beyond holding a canvas reference.
/// </summary>
public class CanvasController1 : MonoBehaviour {
	public GameObject PlayerCanvas;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}	
}
