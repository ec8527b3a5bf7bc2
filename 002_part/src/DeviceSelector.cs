using UnityEngine;

public class DeviceSelector : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
        // Switches straight to the GUI scene; the name must match a scene in the build.
        Application.LoadLevel("GUI");		
	}
}
