/*
 * Forces the screen into left landscape orientation when the object starts.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour {

    void Start () {
        Screen.orientation = ScreenOrientation.LandscapeLeft;		
	}

}
